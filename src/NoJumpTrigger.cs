/*
 * Blocks the player's jump while a "Player"-tagged collider is inside this trigger and allows it
 * again on exit.
 */
using UnityEngine;

public class NoJumpTrigger : MonoBehaviour 
{
	private void OnTriggerEnter(Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			Aaru.Instance.CanJump = false;
		}
	}
	
	private void OnTriggerExit(Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			Aaru.Instance.CanJump = true;
		}
	}
}
