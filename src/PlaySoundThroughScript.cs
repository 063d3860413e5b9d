using UnityEngine;
using System.Collections;

public class PlaySoundThroughScript : MonoBehaviour 
{
	[SerializeField]
	private float waitTime;
	[SerializeField]
	private float offMax;
	[SerializeField]
	private string soundName = string.Empty;
	
	/// <summary>
	/// Called by message; a positive waitTime delays the sound.
	/// </summary>
	private void PlaySound()
	{
		if(waitTime > 0)
		{
			StartCoroutine("mySoundCoroutine");
		}
		else
		{
			if(soundName != string.Empty)
			{
				AudioController.Play(soundName);
			}
		}
	}
	
	private IEnumerator mySoundCoroutine()
	{
		float wait = waitTime;
		if(offMax > 0)
		{
			// The random offset is added to a copy, so the set waitTime stays as it is.
			wait += Random.Range(-offMax, offMax);
		}

		// Clamped so a large negative offset plays at once.
		if(wait < 0)
		{
			wait = 0;
		}
		
		yield return new WaitForSeconds(wait);
		if(soundName != string.Empty)
		{
			AudioController.Play(soundName);
		}
	}
	
	private void OnDisable()
	{
		StopAllCoroutines();
	}
}
