/*
 * Each frame writes white with alphaValue as its alpha to the _Tint colour of every listed
 * renderer's material.
 */
using UnityEngine;

public class CutsceneAlphafade : MonoBehaviour {

	public Renderer[] theRenderers;
	public float alphaValue;
	Color theColor;

	void Update () {
		theColor = new Color(1f, 1f, 1f, alphaValue);
		for(int i =0; i< theRenderers.Length; i++){
			theRenderers[i].material.SetColor ("_Tint", theColor);
		}
	}
}
