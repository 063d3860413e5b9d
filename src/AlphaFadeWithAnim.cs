/*
 * While switched on, writes alphaValue into the sprite's alpha every fixed step. FadeOut lowers
 * that value by 0.03 per step until it reaches 0, about 34 steps from 1.
 */
using UnityEngine;

public class AlphaFadeWithAnim : MonoBehaviour {
    private tk2dSprite theSprite;
	public GameObject theObject;
	private bool fade = false, fadeOut = false;
	public float alphaValue;

	void Start () {
        if (theObject == null) {
            theObject = gameObject;	
        }
		theSprite = theObject.GetComponent<tk2dSprite>();
	}
	
	void FixedUpdate () {
		if (fade) {
			if (fadeOut) {
				alphaValue -= 0.03f;
                if (alphaValue <= 0) {
					fadeOut = false;
                    alphaValue = 0;
				}
			}
			theSprite.color = new Color(theSprite.color.r, theSprite.color.g, theSprite.color.b, alphaValue);	
		}
	}
	
	/// <summary>
	/// Any nonzero value turns it on, cancels a running fade-out and applies the current alpha at
	/// once.
	/// </summary>
	public void TurnOnOff (int fadeOn = 0) {
		if (fadeOn == 0) {
			fade = false;
		} else {
			fade = true;
			fadeOut = false;
			theSprite.color = new Color(theSprite.color.r, theSprite.color.g, theSprite.color.b, alphaValue);	
		}
	}
	
	public void FadeOut () {
		fadeOut = true;
	}
}
