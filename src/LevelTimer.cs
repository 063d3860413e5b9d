using UnityEngine;
using System.Collections;

/// <summary>
/// Level timer. It counts from the first movement input and can carry time over after a death.
/// </summary>
public class LevelTimer : MonoBehaviour {
	
	//timer tmp Object
	private TextMesh[] theTimer;
	private float levelTime;
	private float startTime;
	private float currentTime;
	private bool inGameTimer;
	private bool timerStarted;
	//display info
	private float ceiledTime;
	private float stopTime;
	private bool wasShowing;
	private bool isPaused;
	private bool doDisplay = true;

	void Awake(){
		transform.position += new Vector3(1f,-0.5f,0f);
		//first lets determine what type of init we are looking at (new or returning spawn point)
		if (GameInfo.Instance.JustDied){
			//we just continued, so lets fix the time to the checkpoint
			if (GameInfo.Instance.CheckPointNumber == 0 || GameInfo.Instance.GameDifficulty != 1){
				GameInfo.Instance.LevelTime = 0f;
			}
		}else{
			//set deaths to 0 and time to 0
			GameInfo.Instance.DeathCount = 0;
			GameInfo.Instance.LevelTime = 0f;
		}
		levelTime = GameInfo.Instance.LevelTime;

		//ok so we got our time, so we need to now set our timer, and visibility for he timer
		theTimer = gameObject.GetComponentsInChildren<TextMesh>();
		//in the future if we want the game to be able to turn on or off the display, then we move the rest of this into an
		//update call, but right now we aren't so we do it once to save on the resources
		if (GameInfo.Instance.DisplayTimer == 1){
			theTimer[0].renderer.enabled = true;
			theTimer[1].renderer.enabled = true;

			// Rounded up to a tenth, so 12.31 s shows as 12.4.
			ceiledTime = Mathf.CeilToInt(levelTime * 10) * 0.1f;
			theTimer[0].text = ceiledTime.ToString("f1");
			theTimer[1].text = ceiledTime.ToString("f1");
		}
	}

	void FinishedLoading(){
		StartCoroutine("CheckInput");
	}

	// Update is called once per frame
	void Update () {
		if (inGameTimer){
			currentTime = Time.time - startTime + levelTime;
			ceiledTime = Mathf.CeilToInt(currentTime * 10) * 0.1f;
			theTimer[0].text = ceiledTime.ToString("f1");
			theTimer[1].text = ceiledTime.ToString("f1");
		}
	}

	IEnumerator CheckInput(){

		string[] gamePadInputs = GameInfo.Instance.GamePadInput;

		// Time only starts once the player can run and a pad axis passes 0.1 or MovementHorizontal
		// leaves the -0.1..0.1 band.
		while (Aaru.Instance.CanStartRunning() == false || (Input.GetAxis(gamePadInputs[0]) < 0.1f && Input.GetAxis(gamePadInputs[1]) < 0.1f && Input.GetAxis(gamePadInputs[2]) < 0.1f &&
		                                            Input.GetAxis(gamePadInputs[3]) < 0.1f && Input.GetAxis("MovementHorizontal") < 0.1f && Input.GetAxis("MovementHorizontal") > -0.1f)){
			yield return null;
		}
		//set time
		GameInfo.Instance.LevelStartTime = Time.time;
		timerStarted = true;
		startTime = Time.time;
		if (GameInfo.Instance.DisplayTimer == 1 && doDisplay){
			inGameTimer = true;
		}
	}

	public float GetLevelTime(){
		if (timerStarted){
			// While paused, the span since stopTime is subtracted, so the reading freezes at the
			// pause point.
			return Time.time - startTime + levelTime-(isPaused?Time.time - stopTime:0f);
		}else{
			return levelTime;
		}
	}

	public void PauseTimer(bool doPause){
		if (doPause){
			isPaused = true;
			stopTime = Time.time;
			wasShowing = inGameTimer;
			inGameTimer = false;
		}else{
			// Moving startTime forward by the paused span drops it from all later readings: a 3 s
			// pause moves startTime 3 s later.
			startTime += Time.time - stopTime;
			inGameTimer = wasShowing;
			isPaused = false;
		}
	}

	void OnDisable(){
		StopAllCoroutines();
	}

	public void FinishedLevel(){
		inGameTimer = false;
	}

	public void TurnOff()
	{
		// Clearing doDisplay keeps CheckInput from turning the display back on later.
		doDisplay = false;
		theTimer[0].renderer.enabled = false;
		theTimer[1].renderer.enabled = false;
		inGameTimer = false;
	}
}
