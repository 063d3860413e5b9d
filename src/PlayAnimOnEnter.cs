/*
 * Plays a sprite clip, with an optional sound, when the player enters or, if onBulletEnter is set,
 * when a bullet enters. Each trigger picks one of animNames at random and plays the sound at the
 * same index in soundNames, so the two lists pair up by position. Flags let it replay a running
 * clip, destroy this object at once, or destroy the sprite's object when the clip ends.
 */
using UnityEngine;

public class PlayAnimOnEnter : MonoBehaviour 
{
	public tk2dAnimatedSprite	animSprite;
	public string[]	animNames;
	public string[] soundNames;
	private int	nameCount;
	private int	randValue;
	private string animName = string.Empty;
	
	public bool playIfPlaying;
	public bool removeCollider;
	public bool destroyAfterAnim;
	public bool onBulletEnter;
	
	private bool playSound;

	private void Start ()
	{
		if(animNames.Length != 0)
		{
			nameCount = animNames.Length;
			// This first pick gives the IsPlaying check a clip name to test before any trigger has
			// happened.
			randValue = Random.Range(0, nameCount);
			animName = animNames[randValue];
			
		}
		if(soundNames.Length != 0)
		{
			playSound = true;
		}
	}
	
	private void OnTriggerEnter (Collider hit) 
	{
		if(hit.gameObject.tag == "Player")
		{
			if(!animSprite.IsPlaying(animName) || playIfPlaying)
			{
				if(animNames.Length == 0)
				{
					animSprite.Play();
					if(playSound)
					{
						// With no clip names, the default clip is paired with soundNames[0].
						AudioController.Play(soundNames[0]);
					}	
				}
				else
				{
					randValue = Random.Range(0, nameCount);
					animName = animNames[randValue];
					animSprite.Play (animName);
					if(playSound)
					{
						AudioController.Play(soundNames[randValue]);
					}
				}
				
				if(destroyAfterAnim)
				{
					// The completion callback destroys the sprite's object once this clip
					// finishes.
					animSprite.animationCompleteDelegate = IsCompleteAnim;
				}
				
				if(removeCollider)
				{	
					Destroy(gameObject);	
				}
			}
		}
		
		if(hit.gameObject.tag == "Bullet")
		{
			if(onBulletEnter)
			{
				if(!animSprite.IsPlaying(animName) || playIfPlaying)
				{
					if(animNames.Length == 0)
					{
						animSprite.Play();
						if(playSound)
						{
							AudioController.Play(soundNames[0]);
						}	
					}
					else
					{
						randValue = Random.Range(0, nameCount);
						animName = animNames[randValue];
						animSprite.Play (animName);
						if(playSound)
						{
							AudioController.Play(soundNames[randValue]);
						}
					}
					
					if(destroyAfterAnim)
					{
						animSprite.animationCompleteDelegate = IsCompleteAnim;
					}
					
					if(removeCollider)
					{	
						Destroy(gameObject);	
					}
				}
			}
		}
	}
	
	private void IsCompleteAnim(tk2dAnimatedSprite sprite, int clipId)
	{
		Destroy(animSprite.gameObject);
	}
}
