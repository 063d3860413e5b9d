using UnityEngine;
using System.Collections;

public class PlaySoundOnEnable : MonoBehaviour 
{
	[SerializeField]
	private float disableAfter;
	[SerializeField]
	private string soundName = string.Empty;
	
	private void OnEnable()
	{
		AudioController.Play(soundName);
		
		// A zero or negative time leaves the sound playing until stopped elsewhere.
		if(disableAfter > 0)
		{
			StartCoroutine("stopSoundAfterSec");
		}
		
	}
	
	private IEnumerator stopSoundAfterSec()
	{
		yield return new WaitForSeconds(disableAfter);
		AudioController.Stop(soundName);
	}
	
	private void OnDisable()
	{
		StopAllCoroutines();
		// The timed stop is cancelled above, so the sound stops here instead of playing on.
		if(disableAfter > 0)
		{
			AudioController.Stop(soundName);
		}
	}
}
