/*
 * Drives a tutorial crusher event: PositionTheObjects puts the crusher at the player's x, clamped
 * between xMin and xMax, and shakes the screen 0.8 s later, while Smoke turns on a smoke object
 * and shakes at once.
 */
using UnityEngine;

public class Tutorial2Event : MonoBehaviour {

	public Transform crusherTransform;
	private float goalX;
	private float xMin = 122.337f;
	private float xMax = 137.1663f;
	
	public void StartEvent(){
		animation.Play();
	}
	
	public void PlayAudio(){
		audio.Play();
	}

	private void PositionTheObjects(){
	
		Invoke( "ScreenShakeNow", 0.8f );
	
		goalX = Aaru.Instance.transform.position.x;
	
		// A player at x 140 puts the crusher at 137.1663, and a player at x 100 puts it at
		// 122.337.
		if( goalX < xMin ){
			goalX = xMin;
		}else if( goalX > xMax ){
			goalX = xMax;
		}
	
		crusherTransform.position = new Vector3( goalX, crusherTransform.position.y, crusherTransform.position.z);
	}
	
	public GameObject[] smokeExp;
	void Smoke( int index ){
		smokeExp[ index ].SetActive( true );
		ScreenShakeNow();
		
		
	}
	
	void ScreenShakeNow(){
		Aaru.Instance.ScreenShake(0.8f, 0.4f, 0.05f );
	}
}
