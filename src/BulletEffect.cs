/*
 * Forwards contact with any "Wall"-tagged collider to the linked BulletMod's BulletImpact.
 */
using UnityEngine;

public class BulletEffect : MonoBehaviour 
{
	public BulletMod bulletModScript;
	
		void OnTriggerEnter(Collider hit) 
		{
			if (hit.gameObject.tag == "Wall")
			{			
				bulletModScript.BulletImpact();
			}
		}
}
