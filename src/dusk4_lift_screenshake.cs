using UnityEngine;
using System.Collections;

public class dusk4_lift_screenshake : MonoBehaviour {

	private bool doit = false;

	void OnTriggerEnter(Collider hit) {
		// Any collider entering or leaving sets doit, so a non-player exit also ends the shaking.
		doit = true;
		if(hit.tag=="Player"){
			StopCoroutine("ShakeIt");
			StartCoroutine("ShakeIt");
		}
	}

	void OnTriggerExit(Collider hit){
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
