/*
 * Ends the third tutorial. While the player stands in the trigger, TutboxTimer shows a tutorial
 * box after a growing delay. Death cancels that timer and runs ExitLevel, which parents Aaru to
 * this object, plays the kill, teleport and platform effects, lowers Aaru and fades to black.
 */
using UnityEngine;
using System.Collections;

public class Tutorial3EndEvent : MonoBehaviour {

	public TutorialBoxes tutBoxScript;
	public GameObject platformObject;

	public tk2dAnimatedSprite animSprite;

	private bool isInside;
	private int tutBoxTimer = 10;
	
	void Death(){
		StopCoroutine("TutboxTimer");
		StartCoroutine( "ExitLevel" );
	}

	IEnumerator ExitLevel(){
		Aaru.Instance.transform.parent = gameObject.transform;
		
		animSprite.gameObject.SendMessage("DoKillEffect");
		
		animSprite.transform.GetChild(0).audio.Stop();
		Aaru.Instance.EnemyDeathWhiteFade();
		Aaru.Instance.SetGraphicsRotation( Vector3.zero);
		Aaru.Instance.EnableEverything( false );
		Aaru.Instance.PlayAnimName( "Land", 0, -1, 5f);
		
		platformObject.animation.Play("Endplatform2_Tut3_anim");
		
		AudioController.Play("playerTeleportIntoEnemy", animSprite.transform);
		
		audio.Play();
		
		yield return new WaitForSeconds(0.1f);
		
		// put aaru behine the platform
		Aaru.Instance.transform.position -= new Vector3(0, 0.5f, 0);
		
		yield return new WaitForSeconds(0.6f);
		
		Aaru.Instance.FullscreenBlackFade( true );
	}
	
	void OnTriggerEnter( Collider hit ){
		if( hit.gameObject.tag == "Player" ){
			isInside = true;
			StartCoroutine( "TutboxTimer" );	
		}
	}
	
	void OnTriggerExit( Collider hit ){
		if( hit.gameObject.tag == "Player" ){
			isInside = false;
			StopCoroutine( "TutboxTimer" );	
		}
	}
	
	IEnumerator TutboxTimer(){
		// The delay grows by 5 after each run, so boxes come after 10, then 15, then 20 s.
		yield return new WaitForSeconds( tutBoxTimer );
		
		// IsInside called with any value but 1 clears this flag, so the box stays hidden even
		// though the player has not left.
		if( isInside ){
			tutBoxScript.ActivateBox();
		}
		tutBoxTimer += 5;
	}
	
	public void ClosedBox(){
		StartCoroutine( "TutboxTimer" );
	}
	
	public void IsInside( int theVal ){
		if( theVal == 1 ){
			isInside = true;
		}else{
			isInside = false;
		}
	} 
	         
	void OnDisable(){  
	    StopAllCoroutines();
    }
}
