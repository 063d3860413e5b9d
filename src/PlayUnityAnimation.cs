/*
 * Plays a named legacy Animation clip on animObject, or on this object if none is set, at
 * animSpeed and from startPointTime.
 */
using UnityEngine;

public class PlayUnityAnimation : MonoBehaviour 
{
	public GameObject animObject;
	
	public string animationName;
	public float animSpeed = 1f;
	
	public float startInTime;
	public float startPointTime;
	
	public bool onEnable = true;
	public bool onVisible;
	
	private GameObject theObject;
	
	private void Awake()
	{
		if(!animObject)
		{
			theObject = gameObject;
		}
		else
		{
			theObject = animObject;
		}	
		theObject.animation[animationName].speed = animSpeed;
	}
	
	private void StartAnim()
	{
		theObject.animation[animationName].time = startPointTime;
		theObject.animation.Play(animationName);
	}
	
	private void OnEnable()
	{
		// onVisible takes priority: the clip starts on becoming visible and stops when invisible,
		// and the delayed start on enable is skipped.
		if(!onVisible && onEnable)
		{
			Invoke("StartAnim", startInTime);	
		}
	}
	
	private void OnBecameVisible()
	{
		if(onVisible)
		{
			StartAnim();
		}
	}
	
	private void OnBecameInvisible()
	{
		if(onVisible)
		{				
			theObject.animation.Stop();
		}
	}
}
