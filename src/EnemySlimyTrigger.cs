/*
 * Passes the player entering and leaving this trigger to the EnemySlimy two parents up as
 * PushPlayer(true) and PushPlayer(false).
 */
using UnityEngine;

public class EnemySlimyTrigger : MonoBehaviour 
{
	private EnemySlimy slimyScript;

	void Start () 
	{
		slimyScript = transform.parent.parent.GetComponent<EnemySlimy>();
	}
	
	void OnTriggerEnter(Collider hit) 
	{
		if(hit.gameObject.tag == "Player")
		{
			slimyScript.PushPlayer(true);
		}
	}
	
	void OnTriggerExit(Collider hit) 
	{
		if(hit.gameObject.tag == "Player")
		{
			slimyScript.PushPlayer(false);
		}
	}
}
