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
		if(offMax > 0)
		{
			// The random offset is added to the stored waitTime, so repeated calls drift from the
			// set value.
			waitTime += Random.Range(-offMax, offMax);
		}

		// Clamped so a large negative offset plays at once.
		if(waitTime < 0)
		{
			waitTime = 0;
		}
		
		yield return new WaitForSeconds(waitTime);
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
