/*
 * Starts the sprite at a set or random frame, pauses it while off screen and resumes it when it is
 * visible again.
 */
using UnityEngine;

public class PlayAnimOnVisible : MonoBehaviour 
{
	public int startFrame;
	public bool randomFrame;
	private tk2dAnimatedSprite animSprite;
	
	public bool startPlaying = true;
	
	private void Start () 
	{
		animSprite = gameObject.GetComponent<tk2dAnimatedSprite>();
		if(randomFrame)
		{
			// Replaces startFrame with a frame from 0 to 49.
			startFrame = Random.Range(0, 50);
		}
		if(startPlaying)
		{
			animSprite.PlayFromFrame(startFrame);
		}
	}
	
	private void OnBecameVisible()
	{
		animSprite.Resume();
	}
	
	private void OnBecameInvisible()
	{
		animSprite.Pause();
	}
}
