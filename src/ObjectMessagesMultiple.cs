/*
 * Gives other code index-based switches for a list of objects: toggle them, play their animation,
 * or set the first object's collider.
 */
using UnityEngine;

public class ObjectMessagesMultiple : MonoBehaviour 
{
	public GameObject[] theObject;
	
	public void ActivateTheZone(int zoneNum)
	{
		theObject[zoneNum].SetActive(true);
		
	}
	
	public void DeactivateTheZone(int zoneNum)
	{
		if(theObject[zoneNum] != null)
		{
			theObject[zoneNum].SetActive(false);
		}
		
	}
	
	public void PlayAnim(int objNum)
	{
		theObject[objNum].animation.Play();
	}
	
	public void ColliderOnOff(int state)
	{
		// 0 disables theObject[0]'s collider; any other value enables it.
		if(state == 0)
			theObject[0].collider.enabled = false;
		else
			theObject[0].collider.enabled = true;
	}
}
