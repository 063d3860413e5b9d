/*
 * Returns a falling rain ball to the RainSystem pool when it reaches an object named StopBall, or
 * teleports the player to the tele sphere when it hits them and returns to the pool a second
 * later.
 */
using UnityEngine;
using System.Collections;

public class RainBall : MonoBehaviour 
{
	#region METHODS
		
	private void OnTriggerEnter(Collider hit)
	{
		if(hit.name == "StopBall")
		{
			// Deactivating the ball in EnqueueRainBall also fires OnDisable, which stops any
			// running WaitForAnim.
			RainSystem.EnqueueRainBall(gameObject);
		}
		else if(hit.tag == "Player")
		{
			AudioController.Play("dawnBossRainSpellHit");
			RainSystem.PortPlayerToSphere();
			animation.Play();
			StartCoroutine("WaitForAnim");
		}
	}
	
	private IEnumerator WaitForAnim()
	{
		yield return new WaitForSeconds(1);
		RainSystem.EnqueueRainBall(gameObject);
	}
	
	/// <summary>
	/// Turns the collider back on before pooling, so a reused ball can trigger again.
	/// </summary>
	public void AnimFinished()
	{
		collider.enabled = true;
		RainSystem.EnqueueRainBall(gameObject);
	}
	
	void OnDisable ()
	{
		StopAllCoroutines();
	}
	#endregion
}
