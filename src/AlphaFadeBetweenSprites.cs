/*
 * Cross-fades between the tk2d sprites under this object by fadeSpeed each fixed step: the target
 * rises to maxAlpha while the previous sprite drops to minAlpha. Then a new target is picked at
 * random or, with pingPong, by walking the indices back and forth. With onBecomeVis set, fading
 * runs only while visible.
 */
using UnityEngine;

public class AlphaFadeBetweenSprites : MonoBehaviour {
	
	private tk2dSprite[] theSprites;
	private int spriteCount;
	private float[] alphaValues;
	private int currentSprite, lastSprite;
	private bool fade;
	
	public bool onBecomeVis = true, pingPong;
	public float fadeSpeed = 0.005f, maxAlpha = 0.5f, minAlpha, colorR = 1.0f, colorG = 1.0f, colorB = 1.0f;
	private int pingPongDir = 1;
	
	/// <summary>
	/// All sprites start at minAlpha except the first, which starts shown at maxAlpha as the first
	/// sprite to fade out.
	/// </summary>
	void Start () {
		theSprites = transform.GetComponentsInChildren<tk2dSprite>();
		spriteCount = transform.childCount;
		
		alphaValues = new float[spriteCount];
		
		for(int i = 0; i < spriteCount; i++) {
			theSprites[i].color = new Color(colorR, colorG, colorB, minAlpha);
			alphaValues[i] = minAlpha;
		}
		
		theSprites[0].color = new Color(colorR, colorG, colorB, maxAlpha);
		alphaValues[0] = maxAlpha;
		
		if (!onBecomeVis) {
			TurnOnOff (1);
		}
	}
	
	void OnBecameVisible () {
		if (onBecomeVis) {
			TurnOnOff (1);
		}
	}
	
	void OnBecameInvisible () {
		if (onBecomeVis) {
			TurnOnOff (0);
		}
	}
	
	void FixedUpdate () {
		if (fade) {
			if (alphaValues[lastSprite] >= minAlpha) {
				alphaValues[lastSprite] -= fadeSpeed;
                theSprites[lastSprite].color = new Color(colorR, colorG, colorB, alphaValues[lastSprite]);
			}
			if (alphaValues[currentSprite] <= maxAlpha) {
				alphaValues[currentSprite] += fadeSpeed;
                theSprites[currentSprite].color = new Color(colorR, colorG, colorB, alphaValues[currentSprite]);
			}
			// A cross-fade ends only when both sprites have passed their limits; the finished
			// target then becomes the sprite to fade out next.
			if (alphaValues[lastSprite] <= minAlpha && alphaValues[currentSprite] >= maxAlpha) {
				lastSprite = currentSprite;
				fade = false;
				if (!pingPong) {
					NextFade ();
				} else {
					PingPongFade ();
				}
			}
		}
	}
	
	/// <summary>
	/// Rerolls until the index differs from lastSprite, so at least two sprites are needed.
	/// </summary>
	private void NextFade () {
		currentSprite = Random.Range(0, spriteCount);
		
		while(currentSprite == lastSprite) {
			currentSprite = Random.Range(0, spriteCount);
		}
		fade = true;
	}
	
	/// <summary>
	/// Reverses at either end: from index 1 with three sprites, the next targets are 2, 1, 0, 1, 2.
	/// </summary>
	private void PingPongFade () {
		
		if (currentSprite == spriteCount-1) {
			pingPongDir = -1;			
		}
		if (currentSprite <= 0) {
			pingPongDir = 1;
		}
		
		currentSprite += pingPongDir;
		fade = true;
	}
	
	public void TurnOnOff (int state) {
		if (state == 1) {
			NextFade ();
		} else {
			fade = false;
		}
	}
}
