/*
 * Drives the extras menu. On each enable it shows the hardcore leaderboard button only when online
 * scores are on, and it reveals a button for each watched cutscene. Update sends LeaveExtras to
 * the parent when joystick button 1 goes down while clicking is allowed. The private handlers have
 * no caller here, so they are reached by name, as ButtonMessage sends buttonMessage with
 * buttonVar.
 */
using UnityEngine;

public class ExtrasMenu : MonoBehaviour 
{

    public GameObject hardcoreButton;

    public GameObject[] cutsceneButtons;

    private KeyCode backButton;

    void Awake()
    {
        backButton = KeyCode.JoystickButton1;
    }

    void OnEnable()
    {
        hardcoreButton.SetActive(GameInfo.Instance.OnlineScores());

        var cutsceneProgress = GameInfo.Instance.CutsceneProgress;

        //Set active all extra cutscenes
        for (int i = 0; i < 12; i++)
        {
            // Index 1 is never revealed. Buttons that are already active stay active, because
            // nothing here turns them off. CutsceneProgress needs at least 12 entries, and
            // cutsceneButtons needs an entry for each watched index.
            if (i != 1 && cutsceneProgress[i] == 1)
            {
                cutsceneButtons[i].SetActive(true);
            }
        }
    }

	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(backButton) && GameInfo.Instance.CanClick)
        {
            GoBack();
        }
	    
	}

    private void GoBack()
    {
        transform.parent.SendMessage("LeaveExtras");
    }

    private void Cutscene(int num)
    {
        // The scene index is offset from the cutscene number; for example, num 3 loads scene 29.
        Application.LoadLevel(26+num);
    }

    private void Credits()
    {
        AudioController.StopMusic(1f);
        Application.LoadLevel(38);
    }

    private void HardcoreLeaderboard()
    {
        transform.parent.SendMessage("ExtrasHardcore");
    }

    private void Twitter()
    {
        Application.OpenURL("https://social.example/studio");
    }

    private void Facebook()
    {
        Application.OpenURL("https://social.example/game");
    }

    private void Selnovia()
    {
        Application.OpenURL("http://studio.example/game");
    }
}
