/*
 * Plays a random head animation and its matching sound, never the same one twice in a row. After
 * each clip ends it waits a random delay before the next one. The third animation also plays the
 * body.
 */
using UnityEngine;

public class EnemyMonk : MonoBehaviour 
{
	public tk2dAnimatedSprite animBody;
	public tk2dAnimatedSprite animHead;
	public float minWaitTime = 1.0f;
	public float maxRandomWaitTime = 1.0f;
	private int randAnim;
	private int lastAnim = -1;
	
	void OnEnable () 
	{
		Invoke("DoAnim", minWaitTime + Random.value * maxRandomWaitTime);
	}
	
	void DoAnim()
	{
		do {
			// The integer Range excludes its upper bound, so randAnim is 1, 2 or 3.
			randAnim = Random.Range(1, 4);
		}while(randAnim == lastAnim);
		
		lastAnim = randAnim;
		
		animHead.Play("Head" + randAnim);
		AudioController.Play("enemyMonk" + randAnim, transform);
		// Each completed head clip schedules the next DoAnim, which keeps the cycle going after
		// the first one from OnEnable.
		animHead.animationCompleteDelegate = IsCompleteAnim;
	
		if(randAnim == 3)
			animBody.Play();
	}
	
	void IsCompleteAnim(tk2dAnimatedSprite sprite, int clipId)
	{
		Invoke("DoAnim", minWaitTime + Random.value * maxRandomWaitTime);
    }
}
