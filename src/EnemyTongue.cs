using UnityEngine;

// This class handles all logic in the dusk tounge
public class EnemyTongue : MonoBehaviour 
{
	// The anim sprite
	public tk2dAnimatedSprite animSprite;

    public GameObject pushTrigger;
    public GameObject tongueCollider;
	
	// Hooks up the anim sprite's frame events
	private void Start () 
	{
		// The delegate is set in Start; frames fire no events before that.
		animSprite.animationEventDelegate = FrameEvent;
	}

	// Gets called from certain frames
	private void FrameEvent (tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum)
	{
		// eventInt 0 plays sound, 1 turns the push trigger on, anything else turns the solid
		// collider back on.
		if(frame.eventInt == 0)
			AudioController.Play("enemyTongue", transform);
		else if (frame.eventInt == 1)
        {
            pushTrigger.SetActive(true);
            tongueCollider.SetActive(false);
        }
		else
        {
            pushTrigger.SetActive(false);
            tongueCollider.SetActive(true);
        }
	}
}
