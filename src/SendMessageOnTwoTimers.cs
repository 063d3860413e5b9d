/*
 * Each enable starts two independent timers. When a timer runs out, its message name is sent to
 * every non-null object in its list. Disabling cancels any timer that has not fired yet, and
 * re-enabling starts both over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SendMessageOnTwoTimers : MonoBehaviour {

	[SerializeField]
	private string message1;

	[SerializeField]
	private string message2;

	[SerializeField]
	private float timerSendOne;

	[SerializeField]
	private float timerSendTwo;

	[SerializeField]
	private List<GameObject> objectsToSendOne = new List<GameObject>();
	

	[SerializeField]
	private List<GameObject> objectsToSendTwo = new List<GameObject>();


	void OnEnable(){
		StartCoroutine ("ToggleRoutineOne");
		StartCoroutine ("ToggleRoutineTwo");
		
	}
	
	private IEnumerator ToggleRoutineOne(){
		yield return new WaitForSeconds (timerSendOne);
			
		for (int i = 0; i < objectsToSendOne.Count; i++) {
			
			if(objectsToSendOne[i] != null)
				objectsToSendOne[i].SendMessage (message1);
			
			
		}
	}

	private IEnumerator ToggleRoutineTwo(){
		yield return new WaitForSeconds (timerSendTwo);
		
		
		
		for (int i = 0; i < objectsToSendTwo.Count; i++) {
			
			if(objectsToSendTwo[i] != null)
				objectsToSendTwo[i].SendMessage (message2);
			
			
		}
		
		
	}
	
	
	void OnDisable(){
		
		StopAllCoroutines ();
		
	}

}
