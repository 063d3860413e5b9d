/*
 * Runs the day boss's three timed events, one per tangle side, as coroutines. Each event fades to
 * black and makes Aaru unkillable while the sun ray death zones and arena objects are switched
 * off. It then plays its hazards with shakes, fades and a sun ray warning. Afterwards it
 * decrements spellsLeft, destroys its tangle through the checkpoint and calls EventEnded.
 * EventEnded switches the arena back on. Once spellsLeft is zero or below, EventEnded also
 * destroys the leftover geysirs and the gun collider and enables the final tangle. During events
 * the gun collider is shrunk rather than deactivated, then restored to the scale read in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DayBossSpellController : BossSpellController {

	//
	// Script
	//
	[SerializeField]
	private DayBossCheckPoint checkPointScript;
	[SerializeField]
	private GameObject sunRayLeftIndicator;
	[SerializeField]
	private GameObject sunRayRightIndicator;
	[SerializeField]
	private GameObject sunRayRotator;
	[SerializeField]
	private GameObject gunCollider;
	/// <summary>
	/// Uniform scale of the gun collider, read once in Awake; EnableObjectsOnEvents restores it
	/// after DisableObjectsOnEvent shrinks the collider.
	/// </summary>
	private float gunTriggerSize;

	//
	// Objects
	//

	[SerializeField]
	private GameObject sunray1;
	[SerializeField]
	private GameObject sunray2;
	[SerializeField]
	private GameObject geysirsLeft;
	[SerializeField]
	private GameObject geysirsMiddle;
	[SerializeField]
	private GameObject geysirsRight;
	[SerializeField]
	private GameObject SunrayDZOne;
	[SerializeField]
	private GameObject SunrayDZTwo;


	/// <summary>
	/// Once set, these flags stay true. That way a geysir group that was active before an event is
	/// still collected for re-enabling, even though disabling has made activeInHierarchy false by
	/// then.
	/// </summary>
	private bool rightGeysirActive = false;
	private bool middleGeysirActive = false;
	private bool leftGeysirActive = false;
	/// <summary>
	/// Index of the sun ray area picked in the current pass of SunRayAreaRoutine; it is read again
	/// after the waits to hide and remove that same area.
	/// </summary>
	private int randInt;
	private float waitBlackFadeTime = 1.3f;

	//
	// Lists
	//
	[SerializeField]
	private List<GameObject> sunRayAreasList = new List<GameObject>(); 
	[SerializeField]
	private List<GameObject> geysirList = new List<GameObject>();
	[SerializeField]
	private List<GameObject> platformList = new List<GameObject>();
	[SerializeField]
	private List<GameObject> tangleList = new List<GameObject> ();
	[SerializeField]
	private List<GameObject> sunrayColliders = new List<GameObject>();

	[SerializeField]
	private List<GameObject> leftSpawns = new List<GameObject> ();
	[SerializeField]
	private List<GameObject> middleSpawns = new List<GameObject> ();
	[SerializeField]
	private List<GameObject> rightSpawns = new List<GameObject> ();
	

	//
	// Settings
	[SerializeField]
	private float sunRayAreaDuration = 10f;
	[SerializeField]
	private float geysirAreaDuration = 10f;
	[SerializeField]
	private float sunrayRotDuration = 10f;



	/// <summary>
	/// Starts at 3, one per event. EventEnded ends the fight once it reaches zero or below, and
	/// DayBossCheckPoint.PerformForAllTangles also decrements it.
	/// </summary>
	public int spellsLeft = 3;

	void Awake(){
		gunTriggerSize = gunCollider.transform.localScale.x;
	}

	/// <summary>
	/// The same list feeds both DisableObjectsOnEvent and EnableObjectsOnEvents, so both see the
	/// same groups.
	/// </summary>
	private List<GameObject> GetAllObjectsToDisableOnEvent(){
		List<GameObject> returnList = new List<GameObject>();
		if(geysirsLeft.activeInHierarchy == true) leftGeysirActive = true;
		if(geysirsMiddle.activeInHierarchy == true) middleGeysirActive = true;
		if(geysirsRight.activeInHierarchy == true) rightGeysirActive = true;

		if(leftGeysirActive == true) returnList.Add(geysirsLeft);
		if(middleGeysirActive == true) returnList.Add(geysirsMiddle);
		if(rightGeysirActive == true) returnList.Add(geysirsRight);

		for(int i = 0; i < platformList.Count; i++){
			returnList.Add(platformList[i]);
		}

		for(int i = 0; i < tangleList.Count; i++){
			returnList.Add(tangleList[i]);
		}

		returnList.Add (sunray1);
		returnList.Add (sunray2);

		for(int i = 0; i < sunrayColliders.Count; i++){
			returnList.Add(sunrayColliders[i]);
		}

		return returnList;
	}

	public void DisableObjectsOnEvent(){	
		List<GameObject> returnList = GetAllObjectsToDisableOnEvent ();
		for(int i = 0; i < returnList.Count; i++){
			// Null entries are objects that were already destroyed; objects named BeingDestroyed
			// are left as they are.
			if(returnList[i] != null && returnList[i].name != "BeingDestroyed") returnList[i].SetActive (false);
		}

		// The gun trigger is shrunk to 0.01 instead of deactivated.
		gunCollider.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);	
	}

	void EnableObjectsOnEvents(){
		List<GameObject> returnList = GetAllObjectsToDisableOnEvent ();
		for(int i = 0; i < returnList.Count; i++){
			if(returnList[i] != null) returnList[i].SetActive (true);
		}

		gunCollider.transform.localScale = new Vector3 (gunTriggerSize, gunTriggerSize, gunTriggerSize);	
	}

	public override void StartLeftEvent (){
		StartCoroutine ("SunRayAreaRoutine");
	}

	IEnumerator SunRayAreaRoutine(){
		
		Aaru.Instance.FullscreenBlackFade (true);
		Aaru.Instance.gameObject.SendMessage ("UnKillable");

		// The fade and the death zones go off first; after 0.55 s the arena is swapped under the
		// black screen, and 0.45 s later the screen fades back in.
		SunrayDZOne.SetActive (false);
		SunrayDZTwo.SetActive (false);

		yield return new WaitForSeconds (0.55f);

		DisableObjectsOnEvent ();
		
		Aaru.Instance.gameObject.SendMessage ("Killable");
		yield return new WaitForSeconds (0.45f);
		int sunrayCount = sunRayAreasList.Count;

		Aaru.Instance.FullscreenBlackFade (false);

		// Runs Count - 1 passes and removes one area per pass, leaving one area in the list. With
		// 4 areas, passes 0, 1 and 2 show three distinct areas, and the pass with i == 2 ends with
		// the sun ray warning.
		for(int i = 0; i < sunrayCount - 1; i++){
			Aaru.Instance.ScreenShake (3.5f, 0.4f, 0.07f);
			randInt = Random.Range(0, sunRayAreasList.Count);
			sunRayAreasList[randInt].SetActive (true);
			Aaru.Instance.FullscreenBlackFade (false);
			if(i != sunrayCount -2 ){
				// Normal pass: the area stays up for sunRayAreaDuration minus 1 s, 9 s by default,
				// then a 1 s black fade covers its removal.
				yield return new WaitForSeconds(sunRayAreaDuration-1f);
				Aaru.Instance.FullscreenBlackFade (true);
				yield return new WaitForSeconds(1f);
				Aaru.Instance.FullscreenBlackFade (false);
			}
			else {
				// Last pass: 2.5 s shorter, so the 2.5 s warning fits in. The area is hidden under
				// the fade before the indicators appear.
				yield return new WaitForSeconds(sunRayAreaDuration-2.5f);
				Aaru.Instance.FullscreenBlackFade (true);
				yield return new WaitForSeconds(1f);
				sunRayAreasList[randInt].SetActive (false);
				sunRayLeftIndicator.SetActive (true);
				sunRayRightIndicator.SetActive (true);
				AudioController.Play ("sunRayIndicator");
				Aaru.Instance.FullscreenBlackFade (false);
				yield return new WaitForSeconds(2.5f);
				Aaru.Instance.FullscreenBlackFade (true);
				yield return new WaitForSeconds(0.5f);
				sunRayLeftIndicator.SetActive (false);
				sunRayRightIndicator.SetActive (false);
				AudioController.Stop ("sunRayIndicator", 0.5f);
				yield return new WaitForSeconds(0.5f);
				Aaru.Instance.FullscreenBlackFade (false);
			}
			// Removing the pick keeps later Random.Range calls from choosing it again.
			GameObject tempObject = sunRayAreasList[randInt];
			sunRayAreasList.RemoveAt(randInt);
			Destroy (tempObject);
		}
		spellsLeft--;
		checkPointScript.DestroyTangle (0);
		yield return new WaitForSeconds (0.01f);
		EventEnded ();

		// DontDestroyOnLoad keeps this side's spawned objects alive across a scene load.
		for (int i = 0; i < leftSpawns.Count; i++) {
			if (leftSpawns [i] != null) {
				DontDestroyOnLoad (leftSpawns [i]);
			}
		}
	}

	public override void StartMiddleEvent (){
		StartCoroutine ("GeysirAreaRoutine");
	}

	IEnumerator GeysirAreaRoutine(){
		
		Aaru.Instance.FullscreenBlackFade (true);
		Aaru.Instance.gameObject.SendMessage ("UnKillable");
		SunrayDZOne.SetActive (false);
		SunrayDZTwo.SetActive (false);

		yield return new WaitForSeconds (0.55f);

		DisableObjectsOnEvent ();
		Aaru.Instance.gameObject.SendMessage ("Killable");
		yield return new WaitForSeconds (0.45f);

		Aaru.Instance.FullscreenBlackFade (false);
		// Three geysirs are picked and removed in turn, so geysirList needs at least three
		// entries.
		for (int i = 0; i < 3; i++) {
			
			// The int overload excludes the upper bound, so any geysir left in the list can be
			// picked.
			int randInt = Random.Range(0, geysirList.Count);
			geysirList[randInt].SetActive(true);
			if(i != 2){
				// The shake starts 2.585 s in and lasts geysirAreaDuration minus 3.8 s, 6.2 s by
				// default. It ends about 1.2 s before the next geysir.
				StartCoroutine(ScreenShakeAfterThreeSecs(geysirAreaDuration-3.8f));
				yield return new WaitForSeconds(geysirAreaDuration);
			}
			else{
				// Last geysir: it stays 6 s by default with a 4 s shake, then the 2 s warning and
				// the 1 s fade take the place of the remaining time.
				StartCoroutine(ScreenShakeAfterThreeSecs(geysirAreaDuration-6f));
				yield return new WaitForSeconds(geysirAreaDuration-4f);
				sunRayLeftIndicator.SetActive (true);
				sunRayRightIndicator.SetActive (true);
				Aaru.Instance.ScreenShake (2f, 0.5f, 0.05f);
				AudioController.Play ("sunRayIndicator");
				yield return new WaitForSeconds(2f);
				Aaru.Instance.FullscreenBlackFade (true);
				yield return new WaitForSeconds(0.5f);
				sunRayLeftIndicator.SetActive (false);
				sunRayRightIndicator.SetActive (false);
				AudioController.Stop ("sunRayIndicator", 0.5f);
				yield return new WaitForSeconds(0.5f);
				Aaru.Instance.FullscreenBlackFade (false);
			}
			GameObject tempObject = geysirList[randInt];
			geysirList.RemoveAt(randInt);
			Destroy (tempObject);
		}
		spellsLeft--;
		checkPointScript.DestroyTangle (1);
		yield return new WaitForSeconds (0.01f);
		EventEnded ();

		for (int i = 0; i < middleSpawns.Count; i++) {
			if (middleSpawns [i] != null) {
				DontDestroyOnLoad (middleSpawns [i]);
			}
		}
	}

	/// <summary>
	/// Waits a fixed 2.585 s, then shakes for shakeTime.
	/// </summary>
	IEnumerator ScreenShakeAfterThreeSecs(float shakeTime){
		yield return new WaitForSeconds (2.585f);
		Aaru.Instance.ScreenShake(shakeTime, 0.4f, 0.07f);		
    }

	public override void StartRightEvent (){
		StartCoroutine ("SunrayRotRoutine");
	}

	IEnumerator SunrayRotRoutine(){	

		Aaru.Instance.FullscreenBlackFade (true);
		Aaru.Instance.gameObject.SendMessage ("UnKillable");
		SunrayDZOne.SetActive (false);
		SunrayDZTwo.SetActive (false);

		yield return new WaitForSeconds (0.55f);

		DisableObjectsOnEvent ();
		Aaru.Instance.gameObject.SendMessage ("Killable");
		yield return new WaitForSeconds (0.45f);

		Aaru.Instance.FullscreenBlackFade (false);
		Aaru.Instance.ScreenShake (2.95f, 0.4f, 0.07f);
		sunRayRotator.SetActive (true);
		// The rotator runs for sunrayRotDuration minus 1.5 s, 8.5 s by default, before the
		// warning.
		yield return new WaitForSeconds(sunrayRotDuration-1.5f);
		sunRayRotator.SetActive (false);
		sunRayLeftIndicator.SetActive (true);
		sunRayRightIndicator.SetActive (true);
		Aaru.Instance.ScreenShake (2f, 0.4f, 0.07f);
		AudioController.Play ("sunRayIndicator");
		yield return new WaitForSeconds(2f);
		Aaru.Instance.FullscreenBlackFade (true);
		yield return new WaitForSeconds(0.5f);
		sunRayLeftIndicator.SetActive (false);
		sunRayRightIndicator.SetActive (false);
		AudioController.Stop ("sunRayIndicator", 0.5f);
		yield return new WaitForSeconds(0.5f);
		Aaru.Instance.FullscreenBlackFade (false);
		spellsLeft--;
		checkPointScript.DestroyTangle (2);
		yield return new WaitForSeconds (0.01f);
		EventEnded ();

		for (int i = 0; i < rightSpawns.Count; i++) {
			if (rightSpawns [i] != null) {
				DontDestroyOnLoad (rightSpawns [i]);
			}
		}
	}

	/// <summary>
	/// Called at the end of each event; it undoes DisableObjectsOnEvent and turns the sun ray death
	/// zones back on.
	/// </summary>
	public void EventEnded(){
		EnableObjectsOnEvents();
		SunrayDZOne.SetActive (true);
		SunrayDZTwo.SetActive (true);

		if (spellsLeft <= 0){
			// Geysirs the middle event did not use are still in geysirList and are destroyed here.
			for (int i = 0; i < geysirList.Count; i++){
				Destroy(geysirList [i]);
			}
			Destroy (gunCollider.gameObject);		
			EnableFinalTangle ();
		}
	}

	private void OnDisable(){
		// An event interrupted by disabling stops where it is and does not reach EventEnded.
		StopAllCoroutines ();
	}

	
}
