/*
 * Makes the player a child of this object while inside the trigger, so it moves along with it, and
 * unparents it on exit.
 */
using UnityEngine;

public class ParentPlayerTrigger : MonoBehaviour 
{
	private void OnTriggerEnter(Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			hit.transform.parent = transform;
		}
	}
	
	private void OnTriggerExit(Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			hit.transform.parent = null;
		}
	}
}
