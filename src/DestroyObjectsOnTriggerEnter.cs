/*
 * When the player enters, removes every object in destroyList, from the last entry to the first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyObjectsOnTriggerEnter : MonoBehaviour
{
	[SerializeField]private List<GameObject> destroyList = new List<GameObject>(); 
	
	void OnTriggerEnter (Collider hit)
	{
		if (hit.tag == "Player") {
			for (int i=destroyList.Count; i>0; i--) {
				Destroy (destroyList [i - 1]);
			}
		}
	}
}
