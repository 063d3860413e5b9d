/*
 * Lowers this object while it is right of MoveVerticalTriggerPos and raises it back to its
 * starting height while left of it, with each move run as a coroutine. Start reads the drop depth,
 * firstDistance plus offsetScript's length, so that script must be ready by then.
 */
using UnityEngine;
using System.Collections;

public class RightTangleDodgeDeathZone : MonoBehaviour
{
	[SerializeField] private float firstDistance = 3f;
	private float moveSpeedGlobal = 3f;
	[SerializeField] private Transform MoveVerticalTriggerPos;
	/// <summary>
	/// Records which side was last handled, so each crossing starts a move once instead of every
	/// frame; starting true means nothing moves until the first crossing to the right.
	/// </summary>
	private bool isLeftOf = true;
	private Transform thisTransform;
	[SerializeField] private AwakeOffset offsetScript;
	private float offsetLength;
	private float finalDistance;
	private float firstYPos;
	
	void Awake()
	{
		thisTransform = transform;
	}
	
	void Start()
	{
		offsetLength = offsetScript.GetOffsetLength();
		finalDistance = firstDistance + offsetLength;
		firstYPos = thisTransform.position.y;
	}
	
	void Update()
	{
		if (thisTransform.position.x > MoveVerticalTriggerPos.position.x)
		{
			if (isLeftOf)
			{
				// Coroutines started by name can only be stopped by name, so the opposite move is
				// cancelled before the new one takes over.
				StopCoroutine("MoveUp");
				StartCoroutine("MoveDown");
				isLeftOf = false;
			}
		}
		else
		{
			if (!isLeftOf)
			{	
				StartCoroutine("MoveUp");
				StopCoroutine("MoveDown");
				isLeftOf = true;		
			}
		}
	}
	
	IEnumerator MoveDown()
	{
		float moveSpeed = moveSpeedGlobal;
		// Targets firstYPos minus finalDistance from any height: firstYPos 5, finalDistance 5, y 4
		// gives deltaY -4.
		float deltaY = -finalDistance + (firstYPos - transform.position.y);
		// The step follows each frame's delta.
		float rate = moveSpeed * Time.deltaTime;
		Transform thisTransformLocal = thisTransform;
		
		float finalY = thisTransformLocal.position.y + deltaY;
		// Each frame moves rate units toward finalY and stops within 0.3 of it; a deltaY under 0.3
		// skips the loop.
		while (Mathf.Abs(thisTransformLocal.position.y - finalY) > 0.3f)
		{
			rate = moveSpeed * Time.deltaTime;
			Vector3 tempPos = thisTransformLocal.position;
			thisTransformLocal.position = Vector3.MoveTowards(tempPos, tempPos + deltaY * Vector3.up, rate);
			yield return null;
		}
	}
	
	IEnumerator MoveUp()
	{
		float moveSpeed = moveSpeedGlobal;
		float deltaY = firstYPos - transform.position.y;
		float rate = moveSpeed * Time.deltaTime;
		Transform thisTransformLocal = thisTransform;
		
		float finalY = thisTransformLocal.position.y + deltaY;
		while (Mathf.Abs(thisTransformLocal.position.y - finalY) > 0.3f)
		{
			rate = moveSpeed * Time.deltaTime;
			Vector3 tempPos = thisTransformLocal.position;
			thisTransformLocal.position = Vector3.MoveTowards(tempPos, tempPos + deltaY * Vector3.up, rate);
			yield return null;
		}
	}
	
	void OnDisable()
	{
		// isLeftOf is kept, so after re-enabling, nothing moves until the next crossing.
		StopAllCoroutines();
	}
}
