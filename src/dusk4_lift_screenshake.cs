using UnityEngine;
using System.Collections;

public class dusk4_lift_screenshake : MonoBehaviour {

	private bool doit = false;

	void OnTriggerEnter(Collider hit) {
		// Only the player entering or leaving sets doit, so other colliders do not end the shaking.
		if(hit.tag=="Player"){
			doit = true;
			StopCoroutine("ShakeIt");
			StartCoroutine("ShakeIt");
		}
	}

	void OnTriggerExit(Collider hit){
		if(hit.tag=="Player")
			doit = false;
	}

	IEnumerator ShakeIt(){
		while (true)
		{
			if(doit){
				Aaru.Instance.ScreenShake(0.35f, 0.2f, 0.07f);
				yield return new WaitForSeconds(0.36f);
			}else{
				break;
			}
		}
	}

	void OnDisable(){
		StopAllCoroutines();
	}
}
