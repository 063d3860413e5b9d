/*
 * Like DisappearPlatform, but no fade starts until the player can run and has pushed one of the
 * four gamepad axes above 0.1 or the horizontal axis beyond 0.1 either way. After that, standing
 * on the platform starts the fade.
 */
using UnityEngine;
using System.Collections;

public class DisappearPlatformCheckInput : DisappearPlatform
{
	bool hasPressedKey;
	
	void  Start ()
	{
		base.Start();
		StartCoroutine("WaitForInput");
	}
	
	IEnumerator WaitForInput ()
	{
		string[] gamePadInputs = GameInfo.Instance.GamePadInput;
		while (	    !Aaru.Instance.CanStartRunning()	||
		            (
				Input.GetAxis (gamePadInputs	[0]) < 0.1f &&
				Input.GetAxis (gamePadInputs	[1]) < 0.1f && 
				Input.GetAxis (gamePadInputs	[2]) < 0.1f && 
				Input.GetAxis (gamePadInputs 	[3]) < 0.1f &&
				Input.GetAxis ("MovementHorizontal") < 0.1f && 
				Input.GetAxis ("MovementHorizontal") > -0.1f
		)) {
			yield return null;
		}
		hasPressedKey = true;
		// Covers a player who is already on the platform when the input arrives.
		Perform();
	}
	
	
	
	void OnTriggerStay(Collider hit)
	{
		if( hit.gameObject.tag == "Player" )
		{
			Perform();
		}
	}
	
	void Perform()
	{
		if( hasPressedKey && !isFaded)
		{
			if(Aaru.Instance.Grounded || Aaru.Instance.IsJumping())
			{
				isFaded = true;
				StartCoroutine( "DoRoutine" );
				Aaru.Instance.HasLandedAfterCharge = true;
			}
		}
	}
}
