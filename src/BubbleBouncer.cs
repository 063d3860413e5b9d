/*
 * Plays a burst on one bubble each time the player enters, counts bubbles down on exit, and once
 * all are used disables the trigger and removes the parent after 1.5 seconds.
 */
using UnityEngine;

public class BubbleBouncer : MonoBehaviour 
{
	public tk2dAnimatedSprite[] animBubbles;
	
	public GameObject bouncerTrigger;
	
	private int bubbleCount;
	
	void Start()
	{
		bubbleCount = animBubbles.Length;
	}

	
	void OnTriggerEnter(Collider hit) 
	{
		if (hit.gameObject.tag == "Player")
		{
			AudioController.Play("nightBubbleBouncer",transform);
			// Index bubbleCount-1 makes bursts run from the last array entry toward the first.
			animBubbles[bubbleCount-1].Play("BubbleBouncerBurst");
		}
	}

	
	void OnTriggerExit(Collider hit) 
	{
		if (hit.gameObject.tag == "Player")
		{
			bubbleCount -= 1;
		
			if (bubbleCount <= 0) 
			{
				collider.enabled = false;
				Destroy(bouncerTrigger);
				Destroy(transform.parent.gameObject,1.5F);
			}
		}
	}
}
