/*
 * Runs the third tutorial's wall-break event. From a checkpoint, it destroys the listed objects
 * and puts the big piece at a fixed spot. StartEvent freezes input and lands Aaru, then plays the
 * animation and the audio, and BRWExp explodes the wall and stops its sound.
 */
using UnityEngine;
using System.Collections;

public class Tutorial3Event : MonoBehaviour {

	public BreakableWall brwScript;
	
	public GameObject[] destroyIfCheckpoint;
	
	public Transform bigPiece;
	
	void Start () {
		if( GameInfo.Instance.CheckPointNumber != 0 ){
		
			for( int i =0 ; i < destroyIfCheckpoint.Length; i++ ){
				Destroy( destroyIfCheckpoint[i] );
			}
			
			bigPiece.position = new Vector3( 84.32324f, -60.0047f, 0.0f);
		}
	}
	
	public void StartEvent(){
		Aaru.Instance.TurnOffAllInput(0f);
		Aaru.Instance.PlayAnimName("Land", 0, -1, 2.5f);
		
		StartCoroutine( "StartNow" );
	}
	
	IEnumerator StartNow(){
		// The animation starts 0.3 s after the landing begins, and the audio follows 0.1 s later.
		yield return new WaitForSeconds(0.3f);
		animation.Play();
		yield return new WaitForSeconds(0.1f);
		audio.Play();
	}
	
	void BRWExp(){
		brwScript.ExplodeWall( true, new Vector3(90f,-62.85f, -2.1f), 10.0f, 0.0f, 0.0f );
		AudioController.Stop("breakableWall");
	}
		
	void OnDisable(){  
	    StopAllCoroutines();
    }
		
}
