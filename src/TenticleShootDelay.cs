/*
 * Only on the first trigger entry, sets the sibling SendMessageOnTrigger's sendTimeOnEnter to 1 s.
 */
using UnityEngine;


public class TenticleShootDelay : MonoBehaviour {
	
	private bool once;
	
	private void OnTriggerEnter(Collider hit){
		if(once == false){
			GetComponent<SendMessageOnTrigger> ().sendTimeOnEnter = 1f;
			once = true;
		}
	}
}
