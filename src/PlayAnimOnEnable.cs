/*
 * Plays the sprite's default clip each time this object is enabled.
 */
using UnityEngine;

public class PlayAnimOnEnable : MonoBehaviour 
{
	public tk2dAnimatedSprite animSprite;

	private void OnEnable()
	{
		animSprite.Play();
	}
}
