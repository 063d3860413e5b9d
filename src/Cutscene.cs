/*
 * Runs a cutscene scene. The first time it is seen it is marked in CutsceneProgress and saved, and
 * Esc after one second fades to black and loads scene 3 with LevelToLoad set. A repeat viewing of
 * a cutscene whose loadLevel is not 2 goes to level 2 instead. StartSync and SyncSound check the
 * CutsceneAudio object's audio against the animation every 0.05 seconds until the scene finishes.
 */
using UnityEngine;
using System.Collections;

public class Cutscene : MonoBehaviour {
	public int loadLevel = 2;
	public int cutSceneNumber;
	private GameObject cutsceneAudio;
	private bool isFinishing;
	private string animationName;
	private float minusTime;
	private float sceneStartTime;

	void Awake() {
		GameInfo.Instance.JustFinishedLevel = false;
		sceneStartTime = Time.time;
		cutsceneAudio = GameObject.Find("CutsceneAudio");
		AudioController.UnloadWorldAudio();
	}

	void Start() {
		if( loadLevel != 2 )
		{
			// A value of 1 means already seen. This is checked before the first-view write below,
			// so a first viewing keeps its loadLevel.
			if(GameInfo.Instance.CutsceneProgress[cutSceneNumber] == 1)
			{
				loadLevel = 2;
			}
		}
		if(GameInfo.Instance.CutsceneProgress[cutSceneNumber] == 0)
		{
			GameInfo.Instance.CutsceneProgress[cutSceneNumber] = 1;
			GameInfo.Instance.SaveGame();
		}
		Screen.showCursor = false;
		AudioController.StopMusic(2);
	}

	void PlaySound(){
		cutsceneAudio.audio.Play ();
	}
	
	IEnumerator EndCutscene() {
		isFinishing = true;
		GameObject.Find("BlackFade" ).GetComponent<AlphaFade>().FadeFromCurrent(0.08f);
		yield return new WaitForSeconds(0.8f);
		LoadNextLevel();
	}

	private void LoadNextLevel(){
		GameInfo.Instance.LevelToLoad = loadLevel;
		Application.LoadLevel( 3 );
	}

	void Update () {
		if( Input.GetButtonDown("Esc")  && !isFinishing && (Time.time -sceneStartTime >1) )  // exit level
		{
			StartCoroutine("EndCutscene");
		}
	}

	void StartSync(){
		animationName = animation.clip.name;
		// minusTime is the animation time when syncing begins, so audio time 0 lines up with that
		// point.
		minusTime = animation[animationName].time;
		StartCoroutine ("SyncSound");
	}

	IEnumerator SyncSound() {
		// Corrects audio only when it runs more than half a second ahead of the animation less the
		// offset; lagging audio is left as is.
		if(cutsceneAudio.audio.time - (animation[animationName].time - minusTime) >   0.5f)
			cutsceneAudio.audio.time = animation[animationName].time - minusTime;
		yield return new WaitForSeconds(0.05f);
		if(!isFinishing)
			StartCoroutine("SyncSound");
	}



	void OnDisable()
	{
		StopAllCoroutines();
	}
}
