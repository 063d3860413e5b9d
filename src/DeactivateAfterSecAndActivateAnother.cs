/*
 * On every enable, starts two independent timers. After timerActivate, all objectsToActivate
 * switch on at once, while objectsToDeactivate switch off one by one, timerDeactivate apart.
 * Disabling stops both, so re-enabling restarts them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DeactivateAfterSecAndActivateAnother : MonoBehaviour {

	//
	// Settings
	[SerializeField]
	private float timerDeactivate;
	[SerializeField]
	private float timerActivate;


	[SerializeField]
	private List <GameObject> objectsToActivate = new List<GameObject> ();
	[SerializeField]
	private List <GameObject> objectsToDeactivate = new List<GameObject> ();

	private void OnEnable(){
		StartCoroutine ("ToggleRoutineOne");
		StartCoroutine ("ToggleRoutineTwo");
    }

	IEnumerator ToggleRoutineOne(){
		yield return new WaitForSeconds (timerActivate);
		
		for(int i = 0; i < objectsToActivate.Count; i++){	
			objectsToActivate[i].SetActive (true);
		}
		
	}
	
	IEnumerator ToggleRoutineTwo(){
		// With 3 objects and a timerDeactivate of 2, they switch off at 2, 4 and 6 s.
		for(int i = 0; i < objectsToDeactivate.Count; i++){
			yield return new WaitForSeconds (timerDeactivate);	
			objectsToDeactivate[i].SetActive (false);
		}
	}

	private void OnDisable(){
		StopAllCoroutines ();
	}
}
