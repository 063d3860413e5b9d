/*
 * Base for boss spell controllers: subclasses start left, middle and right events;
 * EnableFinalTangle activates an assigned object if set.
 */
using UnityEngine;

public abstract class BossSpellController : MonoBehaviour {
    [SerializeField]
	private GameObject finalTangle;
	
	public abstract void StartLeftEvent();
	public abstract void StartMiddleEvent();
	public abstract void StartRightEvent();

	public void EnableFinalTangle()
	{
		if( finalTangle != null )
		{
			finalTangle.SetActive(true);
		}
	}
}
