/*
 * Ends any screen shake on Aaru when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class DoStopScreenShake : MonoBehaviour 
{
	void OnTriggerEnter(Collider hit)
	{
		if(hit.tag == "Player")
		{
			Aaru.Instance.StopScreenShake(0);
		}
	}
}
