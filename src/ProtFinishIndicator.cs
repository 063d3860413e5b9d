/*
 * Plays TangleReverse, then Tangle, then destroys its object, swapping the sprite's completion
 * delegate after each clip to move on to the next step.
 */
using UnityEngine;

public class ProtFinishIndicator : MonoBehaviour 
{
	#region CLASS_VARIABLES
	private tk2dAnimatedSprite mySprite;
	#endregion
	#region METHODS
	void Awake ()
	{
		mySprite = gameObject.GetComponent<tk2dAnimatedSprite>();
	}
	void Start ()
	{
		mySprite.Play("TangleReverse");
		// The delegate is set just after Play, so it only fires when this first clip ends.
		mySprite.animationCompleteDelegate = FinishAnim;
	}
	
	protected virtual void FinishAnim(tk2dAnimatedSprite sprite, int clipId)
	{
		mySprite.Play("Tangle");
		mySprite.animationCompleteDelegate = DestroyMe;
	}
	
	private void DestroyMe(tk2dAnimatedSprite sprite, int clipId)
	{
		Destroy(gameObject);
	}
	#endregion
}
