/*
 * Asks Aaru to shake the screen using the configured time, size and repetition values. A shake can
 * come from the player entering the trigger, from enabling the object, or from other code calling
 * ScreenShakeNow. With rangeCheck, the shake happens only while Aaru is closer than maxRange, and
 * decreaseByRange can shrink it by distance. Without rangeCheck, stopOldShakeOnEnter first stops
 * any current shake and starts the new one after a short delay.
 */
using UnityEngine;
using System.Collections;

public class DoScreenShake : MonoBehaviour 
{
	public float screenShakeTime = 5.0f;
	public float screenShakeSize = 0.3f;
	public float screenShakeRep = 0.05f;
	[SerializeField] bool onTrigger;
	[SerializeField] bool stopOldShakeOnEnter;
	[SerializeField] bool doOnlyOnce;
	/// <summary>
	/// Set after the first trigger shake when doOnlyOnce is on; it is never reset, so later player
	/// entries do nothing.
	/// </summary>
	private bool notAgain;
	[SerializeField] bool doOnEnable;
	[SerializeField] bool rangeCheck;
	[SerializeField] float maxRange = 30.0f;
	[SerializeField] bool decreaseByRange;
	
	public void ScreenShakeNow()
	{
		if(!rangeCheck)
		{
			if(stopOldShakeOnEnter)
			{
				Aaru.Instance.StopScreenShake(0);
				// Starts the new shake 0.01 seconds after the stop, through a coroutine.
				StartCoroutine("StartShakingInMilliSec");
			}
			else
			{
				Aaru.Instance.ScreenShake(screenShakeTime, screenShakeSize, screenShakeRep);
			}
		}
		else
		{
			if(!decreaseByRange)
			{
				if(Vector3.Distance(Aaru.Instance.transform.position, transform.position) < maxRange)
				{
					Aaru.Instance.ScreenShake(screenShakeTime, screenShakeSize, screenShakeRep);
				}
			}
			else
			{
				// The scale falls with the player's distance d: 0.7 / ln d, e.g. at 30 ≈ 0.206. Within
				// 2 units the log is below 0.7, zero or negative, and the clamp limits the scale to 1.
				float distance = Vector3.Distance(Aaru.Instance.transform.position, transform.position);
				float rangeMod = 1/(Mathf.Log( distance ))*0.7f;
				if(rangeMod > 1 || rangeMod <= 0) rangeMod = 1;
				
				if(distance < maxRange)
					Aaru.Instance.ScreenShake(screenShakeTime, screenShakeSize * rangeMod, screenShakeRep);
			}	
		}
	}
	
	public void StopScreenShake()
	{
		Aaru.Instance.StopScreenShake(0);
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if(hit.tag == "Player" && onTrigger)
		{
			// Only trigger entries are limited here; calling ScreenShakeNow directly still shakes
			// every time.
			if(doOnlyOnce && !notAgain)
			{
				ScreenShakeNow();
				notAgain = true;
			}
			else if(!doOnlyOnce)
			{
				ScreenShakeNow();
			}
		}
	}
	
	private IEnumerator StartShakingInMilliSec()
	{
		yield return new WaitForSeconds(0.01f);
		Aaru.Instance.ScreenShake(screenShakeTime, screenShakeSize, screenShakeRep);
	}
	
	void OnEnable()
	{
		// Shakes on every enable and ignores the range and once-only settings.
		if(doOnEnable)
		{
			Aaru.Instance.ScreenShake(screenShakeTime, screenShakeSize, screenShakeRep);
		}
	}
	
	void OnDisable()
	{
		// Cancels a delayed shake that has not started yet.
		StopAllCoroutines();
	}
	
	private void AtTheWaypoint()
	{
		Aaru.Instance.ScreenShake(screenShakeTime, screenShakeSize, screenShakeRep);
	}
}
