/*
 * Sets up a level's spawn point: Awake makes sure an AudioControllerGlobal object exists, starts
 * the music, spawns the cursor here and moves Aaru here. Start hides this marker and runs
 * StartInput, which shows eminemTextures, or else plays the death screen or fades in, and then
 * enables input in levels 7 to 26.
 */
using UnityEngine;
using System.Collections;

public class SpawnOnCube : MonoBehaviour {

	public GameObject cursor;
	public GameObject eminemTextures;
	
	void Awake(){
		if( !GameObject.Find( "AudioControllerGlobal" ) ){
			GameObject theAC = (GameObject) Instantiate( Resources.Load( "AudioControllerGlobal" ), Vector3.zero, Quaternion.identity);
			// Instantiate adds "(Clone)" to the name, so renaming lets the Find above match it on
			// later loads.
			theAC.name = "AudioControllerGlobal";
		}
		
		GameInfo.Instance.PlayMusic();
		
		cursor = (GameObject) Instantiate( Resources.Load( "Cursor" ), gameObject.transform.position, gameObject.transform.rotation);
		cursor.name = "Cursor";
	
		Aaru.Instance.SetPostionAndRotation( transform );
	}
	
	void Start () {
		gameObject.renderer.enabled = false;
		StartCoroutine( StartInput() );
	}
	
	IEnumerator StartInput(){
		yield return new WaitForSeconds(0.1f); 
		if( eminemTextures ){
			eminemTextures.SetActive( true );
		}else{	
			yield return new WaitForSeconds(0.5f);
			if( GameInfo.Instance.JustDied ){
				GameObject.Find( "DeathScreen" ).SendMessage( "PlayScreen" );
			}else{
				Aaru.Instance.FullscreenBlackFade( false );
			}
			yield return new WaitForSeconds(0.6f);
		
			if( Application.loadedLevel >= 7 && Application.loadedLevel <= 26 ){
				Aaru.Instance.TurnOnAllInput();
				Aaru.Instance.HasLandedAfterCharge = true;
			}
		}
	}

    void OnDisable(){  
    	StopAllCoroutines();
    }
}
