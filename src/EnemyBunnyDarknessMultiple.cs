/*
 * Controls the full-screen darkness overlay shared by two bunnies. It switches the overlay on and
 * off as the player enters and leaves their triggers, and sets its opacity from whichever bunny
 * reports the higher alpha.
 */
using UnityEngine;

public class EnemyBunnyDarknessMultiple : MonoBehaviour {
	
	private tk2dSprite fsSprite;
	private AlphaFade fsAlphaFade;
	private FullscreenEffectDarknessChild[] fsChild;
	private bool isInside;
	
	private float alpha1;
	private float alpha2;
	/// <summary>
	/// Counts overlapping triggers, so only the first enter turns the effect on and only the last
	/// exit turns it off.
	/// </summary>
	private int enterCount;
	
	// Use this for initialization
	void Start () {
		fsSprite = GameObject.Find("Cameras/GUI/FullscreenEffects").GetComponent<tk2dSprite>();
		fsAlphaFade = fsSprite.GetComponent<AlphaFade>();
		fsChild = fsSprite.GetComponentsInChildren<FullscreenEffectDarknessChild>();
	}
	
	public void TriggerEnter (){
		enterCount ++;
		if(enterCount == 1){
			isInside = true;
			fsAlphaFade.StopFade();
			fsChild[0].TurnOn(0f);
			fsChild[1].TurnOn(0f);
		}
	}
	
	public void TriggerExit (){
		enterCount --;
		if(enterCount <= 0){
			enterCount = 0;
			isInside = false;
			fsAlphaFade.FadeFromCurrent(-0.1f);
			fsChild[0].TurnOff(1f);
			fsChild[1].TurnOff(1f);
		}
	}
	
	/// <summary>
	/// Bunny 1 writes the first slot and any other number writes the second; with 0.4 and 0.7
	/// stored, alpha becomes 0.7.
	/// </summary>
	public void TheDistance (int bunnyNum, float alpha) {
		if(bunnyNum == 1){
			alpha1 = alpha;
		}
		else{
			alpha2 = alpha;
		}
		
		if(alpha1 > alpha2){
			fsSprite.color = new Color(1,1,1,alpha1);
		}
		else{
			fsSprite.color = new Color(1,1,1,alpha2);
		}
	}
}
