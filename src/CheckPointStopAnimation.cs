/*
 * Exists only when the saved checkpoint equals checkPointNumber. While the player is inside,
 * moveTrigger's collider is off; on leaving, moveTrigger gets CheckPointTrigger and this object is
 * removed.
 */
using UnityEngine;

public class CheckPointStopAnimation : MonoBehaviour {
	public GameObject moveTrigger;
	public int checkPointNumber;

	void OnTriggerEnter (Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			moveTrigger.gameObject.collider.enabled = false;	
		}
	}
	
	void OnTriggerExit (Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			moveTrigger.SendMessage("CheckPointTrigger");
			Destroy(gameObject);
		}
	}
	
	void Awake() {
		if( GameInfo.Instance.CheckPointNumber != checkPointNumber )
			Destroy(gameObject);
	}

}
