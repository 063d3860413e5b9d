/*
 * Logs which object carries it, then saves a screenshot at double resolution whenever the
 * "Teleport" button is pressed.
 */
using UnityEngine;

public class PlayOnRightClick_Temp : MonoBehaviour 
{
	private void Awake()
	{
		MonoBehaviour.print("PlayOnRightClick_Temp is on gameobject : "+gameObject.name);
	}
	
	private void Update()
	{
		if(Input.GetButtonDown("Teleport"))
		{
			Application.CaptureScreenshot("Screenshot.png", 2);
		}
	}
	
}
