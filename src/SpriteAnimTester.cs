using UnityEngine;

/*
 * This class is used as an example to demonstrate the playback settings on "SC_Monitor" in conjunction with the AnimationModes.
 */

[RequireComponent(typeof(GUIText))]

public class SpriteAnimTester : MonoBehaviour 
{
	/// <summary>
	/// Replaced in Start by the SC_Monitor on the same object, if any.
	/// </summary>
	public SC_Monitor master;
	
	public void Start()
	{
		master = GetComponent<SC_Monitor> ();
	}
	
	public void OnGUI()
	{

		if(GUI.Button(new Rect(Screen.width - 100 - 25, 50, 100, 30), "Play Once"))
		{
			master.playOnce();
		}
		if(GUI.Button(new Rect(Screen.width - 100 - 25, 100, 100, 30), "Play"))
		{
			master.playSprite();
		}
		if(GUI.Button(new Rect(Screen.width - 100 - 25, 150, 100, 30), "Stop"))
		{
			master.stopSprite();
		}
		if(GUI.Button(new Rect(Screen.width - 100 - 25, 200, 100, 30), "set Frame 5"))
		{
			master.playOnlyFrame(5);
		}
		if(GUI.Button(new Rect(Screen.width - 100 - 25, 250, 100, 30), "set Frame 3"))
		{
			master.playOnlyFrame(3);
		}
		if(GUI.Button(new Rect(Screen.width - 100 - 25, 300, 100, 30), "Reset"))
		{
			master.resetSprite();
		}
	} 
}
