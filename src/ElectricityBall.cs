/*
 * Explodes the ball on contact with an object named ElectricityBallStopper. The collider and Unity
 * animation stop while the explosion clip plays. When the clip ends, stopTime decides what happens
 * next: above 0, the animation runs briefly and freezes again and the audio stops; above -1, the
 * looping clip, collider and movement come back after stopTime seconds.
 */
using UnityEngine;
using System.Collections;

public class ElectricityBall : MonoBehaviour
{
	public float stopTime;
	protected tk2dAnimatedSprite animSprite;
	
	protected void Awake()
	{
		animSprite = this.gameObject.GetComponent<tk2dAnimatedSprite> ();
	}
	
	protected void OnTriggerEnter (Collider hit)
	{
		if(hit.gameObject.name == "ElectricityBallStopper")
		{
			collider.enabled = false;
			AudioController.Play ("nightElectricityBallExplosion", transform);
			animSprite.Play("LightningBallExp");
			animSprite.animationCompleteDelegate = FinishAnim;
			animation.Stop();
		}
	}

	protected virtual void FinishAnim(tk2dAnimatedSprite sprite, int clipId)
	{
		if(stopTime > 0)
		{
			animation.Play();
			StartCoroutine(StartStop());
			audio.Stop();
		}
		// With stopTime exactly 0, only this branch runs, so the ball resumes at once. At -1 or
		// below it stays exploded.
		if(stopTime > -1)
		{
			StartCoroutine("StartAnim");
		}
	}
	
	protected virtual IEnumerator StartStop() 
	{
		yield return new WaitForSeconds (0.02f);
		collider.enabled = true;
		animation.Stop();
	}
	
	protected IEnumerator StartAnim() 
	{
		yield return new WaitForSeconds (stopTime);
		animSprite.Play("LightningBall");
		collider.enabled = true;
		animation.Play();
		if(!audio.isPlaying)
		{
			audio.Play();
		}
	}
	
	void OnDisable ()
	{
		StopAllCoroutines();
	}
}
