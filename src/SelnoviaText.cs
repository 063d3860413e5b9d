/*
 * Shows one line of text on two child text meshes. LoadText fills both, the first transparent
 * black and the second a fixed brown, and FadeStart then fades the first in over about a second.
 * LoadText must run first, since it caches the meshes.
 */
using UnityEngine;
using System.Collections;

public class SelnoviaText : MonoBehaviour {

	//public strings
	public string theText;
	private TextMesh[] textMesh;
	
	public void LoadText (float _startTime) {
		textMesh = gameObject.GetComponentsInChildren<TextMesh>();
		textMesh[0].color = new Color(0f,0f,0f,0f);
		textMesh[0].text = theText;


		textMesh[1].color = new Color(114f/255,78f/255,30f/255,255f);
		textMesh[1].text = theText;
	}

	public void FadeStart(){
		StartCoroutine(FadeText());
	}

	public IEnumerator FadeText(){
		float theColor = 255f;
		float theAlpha = 0f;
		// 21 steps 0.05 s apart, with alpha going 0, 12.75 and so on up to 255, so the last write
		// is fully opaque.
		for (int i = 0; i <= 20; i++){
			textMesh[0].color = new Color(0,0,0,theAlpha/255);
			yield return new WaitForSeconds(0.05f);
			theColor -= 12.75f;
			theAlpha += 12.75f;
		}
	}

	void OnDisable(){
		StopAllCoroutines();
	}
}
