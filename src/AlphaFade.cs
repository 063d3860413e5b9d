/*
 * Fades a tk2d sprite's alpha between alphaMin and alphaMax in fixed steps every 0.03 seconds,
 * either once or back and forth. OnEnable can start a fade after startFadeTime, while StartFade
 * and FadeFromCurrent restart it from a set or the current alpha. All three drive the FadeThis
 * coroutine through the shared alphaValue, theStep and fadingIn fields.
 */
using UnityEngine;
using System.Collections;

public class AlphaFade : MonoBehaviour {

	public float alphaMin = 0f, alphaMax = 1f, alphaStep = 0.06f, alphaValue;
	public bool startFade = false, fadeIn = true, setAlphaStartValue = true, setDisableAlpha = false, pingPing = false;
	public float startFadeTime;
	private float theStep;
	private bool fadingIn = false;
	private tk2dSprite theSprite;
	private tk2dAnimatedSprite animSprite;
	private bool isAnimSprite = false;
	private Color spriteColor;
	[SerializeField]
	private float halfStepValue;
	
	/// <summary>
	/// An animated sprite takes priority over a plain one; the RGB read here is reused for every
	/// later color write, so other changes to the sprite's RGB get overwritten.
	/// </summary>
	void Awake () {
		theSprite = gameObject.GetComponent<tk2dSprite>();
		animSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
		if (animSprite != null) {
			spriteColor = animSprite.color;
			isAnimSprite = true;
		} else {
			spriteColor = theSprite.color;	
		}
	}
	
	void OnEnable () {
		if (startFade) {
			if (fadeIn) {
	 			alphaValue = alphaMin;
			} else {
				alphaValue = alphaMax;
			}
			if (setAlphaStartValue) {
				if (isAnimSprite) {
					animSprite.color = new Color (spriteColor.r, spriteColor.g, spriteColor.b, alphaValue);
				} else {
					theSprite.color = new Color (spriteColor.r, spriteColor.g, spriteColor.b, alphaValue);	
				}
			}
			Invoke ("StartTheFade", startFadeTime);
		}
	}
	
	void StartTheFade () {
		StartFade (alphaStep, fadeIn);
	}
	
	void OnDisable () {
		StopAllCoroutines ();
		if (setDisableAlpha) {
			if (fadeIn) {
	 			alphaValue = alphaMin;
			} else {
				alphaValue = alphaMax;
			}
			if (isAnimSprite) {
				animSprite.color = new Color (spriteColor.r, spriteColor.g, spriteColor.b, alphaValue);
			} else {
				theSprite.color = new Color (spriteColor.r, spriteColor.g, spriteColor.b, alphaValue);	
			}
		}
	}
	
	/// <summary>
	/// Does one step per call and restarts itself after 0.03 s, so with alphaStep 0.06 from 0 to 1
	/// it takes 17 steps (about half a second), the last reaching 1.02 before being clamped to
	/// alphaMax.
	/// </summary>
	IEnumerator FadeThis () {
		
		alphaValue += theStep;
		
		if (isAnimSprite) {
			animSprite.color = new Color (spriteColor.r, spriteColor.g, spriteColor.b, alphaValue);
		} else {
			theSprite.color = new Color (spriteColor.r, spriteColor.g, spriteColor.b, alphaValue);
		}
		
		if (fadingIn) {
			if (alphaValue >= alphaMax) {
				alphaValue = alphaMax;
				
				// In ping-pong mode the step changes sign and the fade turns around instead of
				// ending.
				if (pingPing) {
					theStep *= -1;
					alphaValue = alphaMax + theStep;
					fadingIn = false;
				} else {
					StopCoroutine ("FadeThis");
					yield break;
				}
			}
		} else {
			if (alphaValue <= alphaMin) {
				alphaValue = alphaMin;
				
				if (pingPing) {
					theStep *= -1;
					alphaValue = alphaMin + theStep;
					fadingIn = true;
				} else {
					alphaValue = alphaMin;
					StopCoroutine ("FadeThis");
					yield break;
				}
			}
		}
		yield return new WaitForSeconds (0.03f);
		StartCoroutine ("FadeThis");
	}
	
	public void StartFade (float step, bool fadeAlphaIn) {
		// Coroutines cannot start on an inactive object, so the call is ignored then.
		if (gameObject.activeInHierarchy) {
			if (fadeAlphaIn) {
				alphaValue = alphaMin;
			} else {
				alphaValue = alphaMax;
			}
			
			theStep = step;
			fadingIn = fadeAlphaIn;
			StopCoroutine ("FadeThis");
			StartCoroutine ("FadeThis");
		}
	}

	public void FadeFromCurrent (float step) {
		if (gameObject != null && gameObject.activeInHierarchy) {
			if (isAnimSprite) {
				alphaValue = animSprite.color.a;
			} else {
				alphaValue = theSprite.color.a;
			}
			if (step < 0) {
				fadingIn = false;
			} else {
				fadingIn = true;
			}
			
			// Starting below halfStepValue halves the step for the whole fade: halfStepValue 0.3,
			// alpha 0.1 and step 0.06 give 0.03 per tick. The direction comes from the sign of
			// step.
			if (alphaValue < halfStepValue && alphaValue >= 0 && halfStepValue != 0) {
				theStep = step / 2;
			} else {
				theStep = step;
			}
			
			StopCoroutine ("FadeThis");
			StartCoroutine ("FadeThis");
		}
	}
	
	public void StopFade () {
		StopCoroutine ("FadeThis");
	}
	
	public void SetAlphaValue (float theValue) {
		if (isAnimSprite) {
			animSprite.color = new Color (spriteColor.r, spriteColor.g, spriteColor.b, theValue);
		} else {
			theSprite.color = new Color (spriteColor.r, spriteColor.g, spriteColor.b, theValue);
		}
	}
}
