using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Toggles this object two units left or right between two teleport-effect messages.
/// </summary>
public class TEMPsunpigTestTele : MonoBehaviour{

	[SerializeField]
	List<Material> afi = new List<Material>();
	
	private int i =2;
	
	void Update () {
		
		
	}
	
	IEnumerator myCoroutine()
	{
		gameObject.SendMessage("DoTeleportEffectPre");
		
		// Flipping the sign each call makes the object alternate between two spots.
		i = -i;
		transform.position += new Vector3(i, 0, 0);
		
		gameObject.SendMessage("DoTeleportEffectPost");
    
		return null;
	}
	
	void OnDisable(){  
	    StopAllCoroutines();
    }
}
