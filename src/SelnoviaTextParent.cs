using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Cutscene. Loads book text and subtitles, fades them in on schedules, plays the narration, then
/// loads scene 3.
/// </summary>
public class SelnoviaTextParent : MonoBehaviour {

    private string filePath;
    private string subtitleFileName;
    private TextAsset textAsset;
    private TextAsset subtitlesTextAssest;
    private List<string> subtitlesWords = new List<string>();
    public TextMesh subtitlesTextMesh;
    private int wordsToDisplay = 20;
    private int lastNewlineCount = -1;

	public SelnoviaText[] SelnoviaTextScript;
	public float[] bookTextStarttime,subtitlesStartTime;
	public Transform BehindText;
	public int cutsceneNumber = 2;
	public int loadLevel = 2;
    private GameObject cutsceneAudio;
    private float endTime;
    private float audioStartTime = -1f;

    private bool isFinishing;

    void Update()
    {
        // Esc works only after the audio has started and before the ending. EndCutscene restarts
        // with 0.1 s, so the fade begins almost at once.
        if (Input.GetButtonDown("Esc") && !isFinishing && audioStartTime != -1)
        {
            StopCoroutine("EndCutscene");
            endTime = 0.1f;
            StartCoroutine("EndCutscene");
        }
    }

	// Use this for initialization
	void Awake () {
        GameInfo.Instance.JustFinishedLevel = false;
        //grab the audio object for later
        cutsceneAudio = GameObject.Find("CutsceneAudio");
        AudioController.UnloadWorldAudio();
        //if it is a two teared cutscene and they already have seen part 1, lets send them to the level
        if (loadLevel != 2 && GameInfo.Instance.CutsceneProgress[cutsceneNumber] == 1)
        {
            loadLevel = 2;
        }
        if (GameInfo.Instance.CutsceneProgress[cutsceneNumber] == 0)
        {
            //first lets save that we have watched this cutscene!
            GameInfo.Instance.CutsceneProgress[cutsceneNumber] = 1;

            GameInfo.Instance.SaveGame();
        }

		//Set up the fonts
        //if it's russian then we will use the russian font
        if (GameInfo.Instance.GameLanguage == 4)
        {
            Font russianFont = (Font)Resources.Load("FreeSerif", typeof(Font));
            subtitlesTextMesh.font = russianFont;
            subtitlesTextMesh.renderer.material = russianFont.material;
            subtitlesTextMesh.fontSize = 60;
        }

		// Entries sit between "+n" and "-n", numbered from 1 with no gaps. "+1\nHello\n-1" gives
		// Substring(3, 5) = "Hello".
		filePath = "CutsceneText/cutsceneText_"+cutsceneNumber.ToString()+"_Selnovia";

		textAsset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
		
		int i = 1, startPos, endPos;
		//loop all of the available texts
		while (true) {
			startPos = textAsset.text.IndexOf ("+" + i.ToString ());
			endPos = textAsset.text.IndexOf ("-" + i.ToString ());
			if (startPos != -1) {
				if (i >= 10)
					startPos++;
				string tmpStr = textAsset.text.Substring (startPos + 3, (endPos - startPos) - 4);
				SelnoviaTextScript [i - 1].theText = tmpStr;
				// Needs one SelnoviaTextScript and one bookTextStarttime per entry.
				SelnoviaTextScript [i - 1].LoadText (bookTextStarttime [i - 1]);
				i++;
			} else {
				break;
			}
		}

        // The subtitle file is picked by the lower-cased language name.
        subtitleFileName = "CutsceneText/subtitles_" + cutsceneNumber.ToString()+"_"+GameInfo.Instance.GameLanguageEnglishString(-1).ToLower();
        subtitlesTextAssest = (TextAsset)Resources.Load(subtitleFileName, typeof(TextAsset));

        i = 1;
        //loop all of the available texts
        while (true)
        {
            startPos = subtitlesTextAssest.text.IndexOf("+" + i.ToString());
            endPos = subtitlesTextAssest.text.IndexOf("-" + i.ToString());
            if (startPos != -1)
            {
                if (i >= 10)
                        startPos++;
                string tmpStr = subtitlesTextAssest.text.Substring(startPos + 3, (endPos - startPos) - 4);
                subtitlesWords.Add(tmpStr);
                i++;
            }
            else
            {
                break;
            }
        }

    }

	// Use this for initialization
	IEnumerator Start () {

		Screen.showCursor = false;

        //turn off music
	    AudioController.StopMusic(2f);

		//now we need to display the text properly
		//so they will be displayed with timings - start that off in the selnoviaText so it's easier to time, let's send through the time
        //when it is to go off
		StartCoroutine(FadeText(0, bookTextStarttime[0]));
        // Each subtitle waits its start time after the previous one is shown. subtitlesWords needs
        // at least subtitlesStartTime.Length entries.
        StartCoroutine(subtitlesDisplay(0));

        yield return new WaitForSeconds(1f);

        cutsceneAudio.audio.Play();
        audioStartTime = Time.time;

	    StartCoroutine("SyncSound");

        // Measured after the one-second wait, so the ending begins one second after the narration
        // ends.
        endTime = cutsceneAudio.audio.clip.length + 1f;

        //need to time the end of the book text as the length of the cutscene audio clip
        StartCoroutine("EndCutscene");
	}

    IEnumerator subtitlesDisplay(int seat)
    {
        yield return new WaitForSeconds(subtitlesStartTime[seat]);
        var tmpStr = subtitlesWords[seat];
        int newSeat = seat + 1;
        StartCoroutine(FadeSubtitles(tmpStr));
        if (seat < subtitlesStartTime.Length-1)
        {
            StartCoroutine(subtitlesDisplay(newSeat));
        }
    }

    IEnumerator FadeSubtitles(string theText)
    {
        float theAlpha = 255;

        bool behindSize = false;

        int newlineCount = 0;
        for (int i = 0; i < theText.Length; i++)
        {
            if (theText[i].Equals('\n'))
                newlineCount++;
        }

        // Two newlines mean three lines. The box resizes only when switching between that and one
        // or two lines.
        if ((newlineCount <= 1 && lastNewlineCount == 2) || (newlineCount == 2 && lastNewlineCount <= 1))
            behindSize = true;

        var tmpPos = subtitlesTextMesh.transform.position;

        // Each fade takes 11 steps of 0.05 s. Shrinking drops the text 0.88 during the fade-out,
        // then it returns to tmpPos.
        for (int i = 0; i <= 10; i++)
        {
            //if the line count changes, we need to make the textbox go larger or back smaller to make sure that it doesn't move too much
            if (behindSize)
            {
                if (newlineCount > 1)
                {
                    BehindText.transform.localScale += new Vector3(0f, 0.015f, 0f);
                }
                else
                {
                    BehindText.transform.localScale -= new Vector3(0f, 0.015f, 0f);
                    subtitlesTextMesh.transform.position -= new Vector3(0f, 0.08f, 0f);
                }
            }
            subtitlesTextMesh.color = new Color(1, 1, 1, theAlpha/255);
            yield return new WaitForSeconds(0.05f);
            theAlpha -= 25.5f;
        }

        subtitlesTextMesh.text = theText;

        subtitlesTextMesh.transform.position = tmpPos;

        //once we have set our text lets fade it in
        theAlpha = 0;

        for( int i = 0; i <= 10; i++)
        {
            subtitlesTextMesh.color = new Color(1, 1, 1, theAlpha/255);
            yield return new WaitForSeconds(0.05f);
            theAlpha += 25.5f;
        }

        // Updated only after the fade-in, so the next subtitle compares against this one.
        lastNewlineCount = newlineCount;

    }

	IEnumerator FadeText(int seat, float waitStart){
		yield return new WaitForSeconds(waitStart);
		SelnoviaTextScript[seat].FadeStart();
		int newSeat = seat +1;
		if (newSeat < bookTextStarttime.Length){
			//first figure out the length of the thing
			float waitTime = bookTextStarttime[newSeat]-bookTextStarttime[newSeat-1];
			//now send it through
			StartCoroutine(FadeText(newSeat,waitTime));
		}
	}

    IEnumerator EndCutscene()
    {

        yield return new WaitForSeconds(endTime);

        isFinishing = true;

        GameObject.Find("BlackFade").GetComponent<AlphaFade>().FadeFromCurrent(0.08f);

        yield return new WaitForSeconds(0.8f);
        GameInfo.Instance.LevelToLoad = loadLevel;
        Application.LoadLevel(3);
    }
    //here is some special magic, we will need to force the audio tos sync with the action
    IEnumerator SyncSound()
    {
        //If the difference between the audio time and the time between when the audio was started and now is greater than 0.5f seconds
        //we will re-sync it to the length

        if (cutsceneAudio.audio.time - (Time.time - audioStartTime) > 0.5f)
        {
            cutsceneAudio.audio.time = (Time.time - audioStartTime);
        }

        yield return new WaitForSeconds(0.05f);

        if (!isFinishing)
        {
            StartCoroutine("SyncSound");
        }
    }

	void OnDisable(){
		StopAllCoroutines();
	}
}
