/*
 * Turns on the second object when a gamepad is in use and the first one otherwise.
 */
using UnityEngine;

public class PlatformSpecificActivate : MonoBehaviour 
{
	public GameObject[] platformObjects = new GameObject[2];

	private void Awake()
	{
		if(GameInfo.Instance.GamePad)
		{
			platformObjects[1].SetActive(true);
		}
		else
		{
			platformObjects[0].SetActive(true);
		}
	}
}
