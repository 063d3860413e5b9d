/*
 * Tints the object with an entry of theColors, using the tk2d animated sprite, else the tk2d
 * sprite, else the material's _Tint, and can pause the animation while it is off screen.
 */
using UnityEngine;

public class SpriteColor : MonoBehaviour {

	
	public bool playOnVisible = false;
	public bool startRandomFrame = false;
	
	//lava colours
	public Color[] theColors = {new Color(0.34f,0.04f,0.00f,1.00f), new Color(1.00f,1.00f,1.00f,1.00f), new Color(1.00f,1.00f,1.00f), new Color(1.00f,1.00f,1.00f), new Color(1.00f,1.00f,1.00f)};

	
	private tk2dAnimatedSprite animSprite;
	private tk2dSprite theSprite;
	private int colorNum;
	
	void Awake () {
		
		animSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
		theSprite = gameObject.GetComponent<tk2dSprite>();
		
		if(animSprite != null) {
			
			// colorNum is never assigned, so the first colour is the one applied.
			animSprite.color = theColors[colorNum];
			
			if(startRandomFrame) {
				// Random.Range with ints excludes the top, so the start frame is 0 to 49.
				animSprite.PlayFromFrame(Random.Range(0,50));
			}
			
		} else if (theSprite != null) {
			theSprite.color = theColors[colorNum];
		} else {
			renderer.material.SetColor("_Tint", theColors[colorNum]);
		}
	}
	
	void OnBecameVisible() {
		if(playOnVisible) {
			animSprite.Resume();
		}
	}
	
	void OnBecameInvisible() {
		if(playOnVisible) {
			animSprite.Pause();
		}
		
	}
	
}
