/*
 * Fades a TextMesh's alpha by alphaStep every 0.03 s. OnEnable can start a fade-in from zero,
 * either at once or after startInTime. FadeTheText starts a fade with any step, and OnDisable
 * stops the fade and restores the colour captured in Awake.
 */
using UnityEngine;
using System.Collections;

public class TextFade : MonoBehaviour {

	public bool startFade = true;
	public float startFadeStep = 0.04f;
	
	public float startInTime;
	
	public TextMesh theTextMesh;
	
	private float alphaValue;
	private float alphaStep;
	private Color textColor;

	void Awake () {
		if( !theTextMesh ){
			theTextMesh = gameObject.GetComponent<TextMesh>();
		}
		
		textColor = new Color( theTextMesh.color.r, theTextMesh.color.g, theTextMesh.color.b, theTextMesh.color.a  );
	}

	void OnEnable () {
		if( startFade ){
			alphaValue = 0.0f;
			alphaStep = startFadeStep;
			if( startInTime == 0.0f ){
				StartCoroutine( "FadeText" );
			}else{
				StartCoroutine( "StartInTime" );
			}
		}	
	}
	
	IEnumerator StartInTime(){
		yield return new WaitForSeconds(startInTime);
		StartCoroutine( "FadeText" );
	}
	    
	void OnDisable(){  
	    StopAllCoroutines();
	    
	    theTextMesh.color = textColor;
    }
	
	public void FadeTheText( float step = -0.08f ){
		alphaStep = step;
		// Stopping by name first keeps only one FadeText chain running.
		StopCoroutine("FadeText");
		StartCoroutine( "FadeText" );
	}

	IEnumerator FadeText(){
		alphaValue += alphaStep;

		theTextMesh.color = new Color( theTextMesh.color.r, theTextMesh.color.g, theTextMesh.color.b, alphaValue );
		
		// The colour is set before the clamp, so the last tick can carry alpha just past the
		// range. With a step of 0.04, a fade-in takes about 25 ticks, or 0.75 s.
		if( alphaValue > 1.0f ){
			alphaValue = 1.0f;
			StopCoroutine( "FadeText" );
			yield break;
		}else if( alphaValue <= 0.0f ){
			alphaValue = 0.0f;
			StopCoroutine( "FadeText" );
			yield break;
		}else{
			yield return new WaitForSeconds(0.03f);
			StartCoroutine( "FadeText" );
		}
	}

}
