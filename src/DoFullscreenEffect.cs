/*
 * Lets other components or events call one method that passes the configured effect number on to
 * Aaru.
 */
using UnityEngine;

public class DoFullscreenEffect : MonoBehaviour 
{
	public int fsEffectNumber;

	public void FullscreenEffect () 
	{
		Aaru.Instance.FullscreenEffect(fsEffectNumber);
	}
}
