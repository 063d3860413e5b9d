/*
 * Event hooks for a tutorial scene: StartEvent plays this object's audio and animation together,
 * Explosion turns on one prepared object, and LongScreenShake runs DoScreenShake with time 0 and
 * size 0.2.
 */
using UnityEngine;

public class Tutorial1Event : MonoBehaviour {

	public GameObject[] theExplosions;
	
	public void StartEvent(){
		audio.Play();
		animation.Play();
	}
	
	public void Explosion( int index ){
		// Called by index, so index must be within theExplosions.
		theExplosions[index].SetActive( true );
	}
	
	public void LongScreenShake(){
		DoScreenShake dss = gameObject.GetComponent<DoScreenShake>();
		dss.screenShakeTime = 0.0f;
		dss.screenShakeSize = 0.2f;
		dss.ScreenShakeNow();
	}
}
