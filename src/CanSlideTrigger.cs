/*
 * Blocks the player from sliding while inside this trigger and allows it again on leaving, through
 * the shared Aaru flag.
 */
using UnityEngine;

public class CanSlideTrigger : MonoBehaviour 
{
	void OnTriggerEnter(Collider hit) 
	{ 
		if (hit.gameObject.tag == "Player")
		{
			Aaru.Instance.CanSlide = false;
		}
	}
	
	void OnTriggerExit(Collider hit)
	{ 
		if (hit.gameObject.tag == "Player")
		{
			Aaru.Instance.CanSlide = true;
		}
	}
}
