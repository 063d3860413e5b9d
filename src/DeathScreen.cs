/*
 * After a death outside scene 2, picks the world's death animation and holds it on frame 0 until
 * PlayScreen resumes it and clears JustDied. In scene 2 the flag is just cleared.
 */
using UnityEngine;

public class DeathScreen : MonoBehaviour
{
	private tk2dAnimatedSprite animDeath;

	void Start ()
	{
		animDeath = this.GetComponent<tk2dAnimatedSprite>();
		
		if (GameInfo.Instance.JustDied) {
			if( Application.loadedLevel == 2){
				GameInfo.Instance.JustDied = false;
			}else{
				JustDied();
			}
		}
	}
	private	void JustDied(){
		// Only dusk (2) and night (3) have their own animations; every other world uses
		// DeathScreenEnd.
		switch (GameInfo.Instance.WorldSelected) {
			case 0: //sunny
				animDeath.Play ("DeathScreenEnd");
				break;
			case 1: //forest
				animDeath.Play ("DeathScreenEnd");
				break;
			case 2: //dusk
				animDeath.Play ("DeathScreenEndDusk");
				break;
			case 3: //night
				animDeath.Play ("DeathScreenEndNight");
				break;
			case 4: //underground
				animDeath.Play ("DeathScreenEnd");
				break;
			default:
				animDeath.Play ("DeathScreenEnd");
				break;
		}
		
		animDeath.Pause ();
		animDeath.SetFrame (0);
	}
	
	public void PlayScreen() {
		animDeath.Resume ();
		GameInfo.Instance.JustDied = false;
	}
}
