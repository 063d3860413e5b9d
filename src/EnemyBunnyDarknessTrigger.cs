/*
 * Darkens the fullscreen effect sprite while the player is inside this trigger, and the darkness
 * grows as the player nears this object. In single mode it sets the sprite's alpha and its
 * darkness children directly. With multipleBunnies set it passes enter, exit and a per-frame alpha
 * to the EnemyBunnyDarknessMultiple three parents up. Start scales the distance thresholds from
 * the parent EnemyBunny's smokeSize, so it must run before any trigger event. Both exit and
 * OnDestroy restore the screen, so a bunny destroyed while the player is inside still clears the
 * darkness.
 */
using UnityEngine;

public class EnemyBunnyDarknessTrigger : MonoBehaviour
{	
	private tk2dSprite fsSprite;
	private AlphaFade fsAlphaFade;
	private FullscreenEffectDarknessChild[] fsChild;
	private float dist;

	private float goalAlpha = 1.0f;
	private float minDist = 4.0f;
	private float maxDist = 6.5f;
	private float distDiv = 2.5f;
	private float currentAlpha;

	private bool isInside = false;

	public bool multipleBunnies = false;
	public int bunnyNumber = 0;
	private EnemyBunnyDarknessMultiple bunniesParent;
	
	void Start()
	{
		// Thresholds are scaled relative to a smokeSize of 1.5; for example, a smokeSize of 3
		// doubles them to 8, 13 and 5.
		float tempParentSizeMult = transform.parent.GetComponent<EnemyBunny>().smokeSize;
		minDist *= tempParentSizeMult / 1.5f;
		maxDist *= tempParentSizeMult / 1.5f;
		distDiv *= tempParentSizeMult / 1.5f;
		
		fsSprite = GameObject.Find("Cameras/GUI/FullscreenEffects").GetComponent<tk2dSprite>();
		if(!multipleBunnies)
		{
			fsAlphaFade = fsSprite.GetComponent<AlphaFade>();
			fsChild = fsSprite.GetComponentsInChildren<FullscreenEffectDarknessChild>();
		}
		else
		{
			// In multiple mode the fade components are never fetched, so only the grandparent's
			// parent script is used.
			bunniesParent = transform.parent.parent.parent.GetComponent<EnemyBunnyDarknessMultiple>();
		}
	}
	
	void OnTriggerEnter(Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			isInside = true;
			// Starting from the sprite's present alpha lets the darkening continue from wherever
			// an earlier fade left it, with no jump.
			currentAlpha = fsSprite.color.a;
			
			if(!multipleBunnies)
			{
				fsAlphaFade.StopFade();
				// Needs at least two FullscreenEffectDarknessChild components under the sprite.
				fsChild[0].TurnOn(0.0f);
				fsChild[1].TurnOn(0.0f);
			}
			else
			{
				bunniesParent.TriggerEnter();
			}
		}
	}
	
	void OnTriggerStay(Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			dist = Vector3.Distance(transform.position, hit.transform.position);

			if(dist < minDist)
			{
				goalAlpha = 0.6f; 
			}
			else if(dist>maxDist)
			{
				goalAlpha = 0.0f;
			}
			else
			{
				// Linear ramp inside the band: with the defaults, a distance of 5 gives |5 - 6.5|
				// / 2.5 = 0.6 and a distance of 6 gives 0.2; the cap keeps the result at or below
				// the inner-zone value of 0.6.
				goalAlpha = Mathf.Abs(dist - maxDist) / distDiv;
				goalAlpha = Mathf.Min(goalAlpha, 0.6f);
			}

			// Alpha moves at most 0.8 per second toward the goal, so going from 0 to 0.6 takes
			// 0.75 s.
			currentAlpha = Mathf.MoveTowards(currentAlpha, goalAlpha, Time.deltaTime * 0.8f);

			if(!multipleBunnies)
			{
				fsSprite.color = new Color(1.0f, 1.0f, 1.0f, currentAlpha);
			}
			else
			{
				bunniesParent.TheDistance(bunnyNumber, currentAlpha);
			}
		}
	}
	
	void OnTriggerExit(Collider hit)
	{
		if(hit.gameObject.tag == "Player")
		{
			isInside = false;
			
			if(!multipleBunnies)
			{
				fsAlphaFade.FadeFromCurrent(-0.1f);
				fsChild[0].TurnOff(1.0f);
				fsChild[1].TurnOff(1.0f);
			}
			else
			{
				bunniesParent.TriggerExit();
			}
		}
	}
	
	void OnDestroy()
	{
		if(isInside)
		{
			if(!multipleBunnies)
			{
				fsAlphaFade.FadeFromCurrent(-0.1f);
				fsChild[0].TurnOff(1.0f);
				fsChild[1].TurnOff(1.0f);
			}
			else
			{
				bunniesParent.TriggerExit();
			}
		}
	}
}
