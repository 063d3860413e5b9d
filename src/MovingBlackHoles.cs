/*
 * Drives a set of black-hole sprites through fade-in, fade-out and idle clips. Each public method
 * takes an index into animSprite, or -1 to act on every sprite.
 */
using UnityEngine;

public class MovingBlackHoles : MonoBehaviour 
{
	public tk2dAnimatedSprite[] animSprite;

	private int theNum;	
	
	public void FadeIn(int spriteNum)
	{
		// With -1, sprites already idling are skipped so their fade-in does not restart.
		if(spriteNum == -1)
		{
			for(int i = 0; i < animSprite.Length; i++)
			{
				if(!animSprite[i].IsPlaying("BlackHoleIdle"))
				animSprite[i].Play("BlackHoleFadeIn");
			}
		}
		
		else
		{
			animSprite[spriteNum].Play("BlackHoleFadeIn");
		}
		
	}
	
	public void FadeOut(int spriteNum)
	{
		if(spriteNum == -1)
		{
			for(int i = 0; i < animSprite.Length; i++)
			{
				animSprite[i].Play("BlackHoleFadeOut");
			}
		}
		
		else
		{
			animSprite[spriteNum].Play("BlackHoleFadeOut");
		}
		
	}
	
	public void PlayIdle(int spriteNum)
	{
		if(spriteNum == -1)
		{
			for(int i = 0; i < animSprite.Length; i++)
			{
				// The integer Random.Range excludes its upper bound, so idles start at frame 0 to
				// 11 and the holes don't pulse in step.
				animSprite[i].PlayFromFrame("BlackHoleIdle", Random.Range(0, 12));
			}
		}
		
		else
		{
			animSprite[spriteNum].PlayFromFrame("BlackHoleIdle", Random.Range(0, 12));
		}
		
	}
}
