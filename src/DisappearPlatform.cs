/*
 * A platform that fades out waitBeforeDisapper seconds after the player stands on it while
 * grounded or jumping. It loses its parent's collider for about three seconds and then fades back
 * in. isFaded blocks retriggering while the cycle runs and is shared with the subclass.
 */
using UnityEngine;
using System.Collections;

public class DisappearPlatform : MonoBehaviour
{
	[SerializeField] private float waitBeforeDisapper = 0.15f;
	protected bool isFaded;
	private tk2dAnimatedSprite animSprite;

	protected void Start()
	{
		animSprite = transform.parent.GetComponent<tk2dAnimatedSprite>();
	}


	void OnTriggerStay(Collider hit)
	{
		if( hit.gameObject.tag == "Player" && !isFaded )
		{
			if(Aaru.Instance.Grounded || Aaru.Instance.IsJumping())
			{
				isFaded = true;
				StartCoroutine( "DoRoutine" );
				Aaru.Instance.HasLandedAfterCharge = true;
			}
		}
	}

	IEnumerator DoRoutine()
	{
		yield return new WaitForSeconds(waitBeforeDisapper);
		AudioController.Play("dawnFadePlatformOut", transform);
		animSprite.Play("PlatformFadeOut");
		yield return new WaitForSeconds(0.2f);
		// The collider goes off 0.2 seconds into the fade-out animation and comes back 0.1 seconds
		// into the fade-in.
		transform.parent.collider.enabled = false;
		yield return new WaitForSeconds(3.0f);
		AudioController.Play("dawnFadePlatformIn", transform);
		animSprite.Play("PlatformFadeIn");
		yield return new WaitForSeconds(0.1f);
		transform.parent.collider.enabled = true;
		isFaded = false;
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	void OnEnable()
	{
		// A fade stopped by OnDisable runs again, so the collider returns and isFaded clears.
		if( isFaded )
		{
			StartCoroutine( "DoRoutine" );
		}
	}

}
