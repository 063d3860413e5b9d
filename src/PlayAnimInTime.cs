/*
 * Waits delayTime seconds after Start, then plays animName on this object's animated sprite, or
 * its default clip when animName is empty.
 */
using UnityEngine;

public class PlayAnimInTime : MonoBehaviour 
{
	public float delayTime; 
	public string animName = string.Empty;
	
	private void Start()
	{
		Invoke("PlayTheAnim", delayTime);
	}
	
	private void PlayTheAnim()
	{
		tk2dAnimatedSprite theSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
		if(animName == string.Empty)
		{
			theSprite.Play();
		}
		else
		{
			theSprite.Play(animName);
		}
	}

}
