/*
 * Stops a named AudioController sound delayTime seconds after the player enters or exits the
 * trigger, as onEnter and onExit allow, and fades it out when fadeTime is non-zero.
 */
using UnityEngine;

public class StopPlayingSoundOnTrigger : MonoBehaviour {

	public string soundName;
	public float fadeTime; 
	public float delayTime;
	public bool onEnter = true;
	public bool onExit;
	
	void StopSound(){
		if( AudioController.IsPlaying( soundName ) ){
			if( fadeTime != 0.0f ){
				AudioController.Stop( soundName, fadeTime );
			}else{
				AudioController.Stop( soundName );
			}
		}
	}
	
	void OnTriggerEnter(Collider hit){
		if( onEnter ){
			if( hit.gameObject.tag == "Player" ){
				// Invoke finds StopSound by name, so renaming that method breaks this call.
				Invoke( "StopSound",delayTime);
			}
		}
	}
	
	void OnTriggerExit(Collider hit){
		if( onExit ){
			if( hit.gameObject.tag == "Player" ){
				Invoke( "StopSound",delayTime);
			}
		}
	}
}
