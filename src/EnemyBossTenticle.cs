using UnityEngine;
using System.Collections;

// Inherits from "EnemyTenticle"
public class EnemyBossTenticle : EnemyTenticle 
{
	/// <summary>
	/// Shoot does nothing until the input wait has completed.
	/// </summary>
	private bool hasPressedKey;
	
	/// <summary>
	/// Hides the base Start; the wait starts as soon as the object starts, whatever the checkpoint.
	/// </summary>
	private void Start ()
	{			
		StartCoroutine("WaitForInput");
	}
	
	// Holds from firing until player has pressed a key
	private IEnumerator WaitForInput ()
	{
		string[] gamePadInputs = GameInfo.Instance.GamePadInput;
		
		// Any of the four pad axes above 0.1, or the horizontal axis beyond ±0.1, counts as a
		// press; gamePadInputs needs at least four entries.
		while (!Aaru.Instance.CanStartRunning() || (Input.GetAxis(gamePadInputs[0]) < 0.1f && Input.GetAxis(gamePadInputs[1]) < 0.1f && Input.GetAxis(gamePadInputs[2]) < 0.1f && Input.GetAxis(gamePadInputs[3]) < 0.1f && Input.GetAxis("MovementHorizontal") < 0.1f && Input.GetAxis("MovementHorizontal") > -0.1f))
			yield return null;
		
		hasPressedKey = true;
	}
	
	// We don't want so many checks here!
	protected override void Shoot ()
	{
		if(hasPressedKey)
		{
			// Marked as shot before the delay, so the timer loop cannot fire twice while waiting.
			hasShot = true;
			
			if(animTenticleBase != null)
				animTenticleBase.Play();
			
			if(tenticleBaseSound != string.Empty)
				AudioController.Play(tenticleBaseSound, bulletExit);

			Invoke("ShootOut", bulletDelay);
		}
	}

	// If the object gets disabled we'll stop the coroutine (that simply can't be running when the object is disabled ;) )
	private void OnDisable()
	{
		StopAllCoroutines();
	}
}
