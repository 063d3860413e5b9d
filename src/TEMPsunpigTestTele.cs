/*
 * Holds a serialized material list and a routine that moves the object 2 units along x between the
 * two teleport-effect messages, reversing direction on each call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TEMPsunpigTestTele : MonoBehaviour{

	[SerializeField]
	List<Material> afi = new List<Material>();
	
	private int xStep =2;
	
	void Update () {
		
		
	}
	
	IEnumerator myCoroutine()
	{
		gameObject.SendMessage("DoTeleportEffectPre");
		
		xStep = -xStep;
		transform.position += new Vector3(xStep, 0, 0);
		
		gameObject.SendMessage("DoTeleportEffectPost");
    
		return null;
	}
	
	void OnDisable(){  
	    StopAllCoroutines();
    }
}
