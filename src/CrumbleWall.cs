/*
 * Breaks the wall once, when the player is in the trigger while grounded or jumping. It shakes the
 * screen, shows the cracks and plays a sound, and after waitTime it swaps the static wall for the
 * animated one.
 */
using UnityEngine;

public class CrumbleWall : MonoBehaviour {

	public GameObject staticCrumbleWallParent;
	public GameObject animCrumbleWallParent;
	public GameObject animCracksParent;
	public float waitTime = 0.2f;
	private bool hasEntered;
	
	void OnTriggerStay (Collider hit) {
		if(hit.gameObject.tag == "Player" && !hasEntered)
		{
			if(Aaru.Instance.Grounded || Aaru.Instance.IsJumping())
			{
				hasEntered = true;
				Aaru.Instance.HasLandedAfterCharge = true;
				Aaru.Instance.ScreenShake(waitTime/1.2f, 0.3f, 0.075f);
				if(animCracksParent != null)
					animCracksParent.SetActive(true);
				Invoke("BreakDown", waitTime);
				// The sound leads the break by 0.2 seconds; a waitTime of 0.1 would give a
				// negative delay, so it is clamped to fire almost at once.
				float soundTime = waitTime - 0.2f;
				if(soundTime < 0)
					soundTime = 0.0001f;
				Invoke("PlaySound", soundTime);
				this.collider.enabled = false;
			}
		}
	}

	void PlaySound()
	{
		if(Time.time > 0.25f)
			AudioController.Play( "crumbleWall", transform );
	}

	void BreakDown()
	{
		Destroy( staticCrumbleWallParent, 0.1f );
		Destroy( animCracksParent );
		animCrumbleWallParent.SetActive(true);
		Destroy( transform.parent.gameObject, 0.9f );
	}
}
