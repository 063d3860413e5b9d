/*
 * Plays randomly chosen clips on this sprite at random intervals while it is on screen, each with
 * random scale, a random offset from its start position and an optional sound. Becoming visible
 * schedules the first DoAnim. Each finished clip calls JustFinished, which schedules the next only
 * while visible, so the cycle stops off screen until visibility starts it again.
 */
using UnityEngine;

public class PlayAnimRandom : MonoBehaviour 
{
	private tk2dAnimatedSprite animSprite;
	public string[]	animNames;
	
	private int animCount;
	private int animNum;
	
	public float minWaitTime = 1f;
	public float maxRandomWaitTime = 5f;
	
	public bool notSameTwice;
	public bool hasLoopAnims;
	
	public int[] spriteOffsetXY = new int[2];
	private float animSize;
	public int[] spriteSize = new int[]{100, 100};
	public Color spriteColor = Color.white;
	
	private bool isVisible;
	
	private Vector3 startPos;
	
	private int lastAnim = -1;
	
	public bool playSoundOnAnimPlay;
	public string[] soundNames;

	private void Start (){
		animSprite = GetComponent<tk2dAnimatedSprite>();
		animCount = animNames.Length;
		
		if(spriteColor != Color.white)
			animSprite.color = spriteColor;
		
		startPos = animSprite.transform.position;
	}
	
	private void OnBecameVisible()
	{
		isVisible = true;
		// Visibility starts the cycle only if the current clip is not already playing and no
		// next clip is already scheduled, to avoid stacking timers.
		if(animCount != 0 && !animSprite.IsPlaying(animNames[animNum]) && !IsInvoking("DoAnim"))
		{
			Invoke("DoAnim", Random.value * maxRandomWaitTime);
		}
	}
	
	private void OnBecameInvisible()
	{
		isVisible = false;
	}
	
	private void DoAnim()
	{
		animNum = Random.Range(0, animCount);
		if(notSameTwice)
		{
			// A single clip has no other to pick, so it may repeat.
			while(animNum == lastAnim && animCount > 1)
			{	
				animNum = Random.Range(0, animCount);
			}	
		}
		
		// spriteSize is a percent range: {80, 120} gives an integer from 80 to 119, so a scale of
		// 0.8 to 1.19.
		animSize = 	Random.Range(spriteSize[0], spriteSize[1]) * 0.01f;
		animSprite.scale = new Vector3(animSize, animSize, 1f);
		
		if(spriteOffsetXY[0] != 0 || spriteOffsetXY[1] != 0)
		{
			// Offsets are in tenths of a unit: {5, 0} moves x by -0.5 to 0.4 from startPos and
			// leaves y in place.
			animSprite.transform.position = new Vector3(startPos.x + Random.Range(-spriteOffsetXY[0], spriteOffsetXY[0]) * 0.1f, startPos.y + Random.Range(-spriteOffsetXY[1], spriteOffsetXY[1]) * 0.1f, startPos.z);
		}
		
		animSprite.Play(animNames[animNum]);
		
		if(playSoundOnAnimPlay)
		{
			// soundNames is read at the clip's index, so it needs one entry per clip; an empty
			// entry plays nothing.
			if(soundNames[animNum].Length != 0)
			{
				AudioController.Play(soundNames[animNum], transform);
			}
		}
		
		if(!hasLoopAnims)
		{
			animSprite.animationCompleteDelegate = IsCompleteAnim;
		}
		else
		{
			// With hasLoopAnims, the next pick is scheduled as soon as the clip starts instead of
			// when it completes.
			JustFinished();
		}
	}
	
	private void IsCompleteAnim(tk2dAnimatedSprite sprite, int clipId)
	{
		JustFinished();
	}
	
	private void JustFinished()
	{
		lastAnim = animNum;
		
		if(isVisible)
		{
			Invoke("DoAnim", minWaitTime + Random.value * maxRandomWaitTime);
		}	
	}
}
