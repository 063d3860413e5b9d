/*
 * Hides the system cursor and, after each frame's updates, places this visible object at the mouse
 * position projected through the GUI object's camera, at z -11.
 */
using UnityEngine;

public class MousePointerMenu : MonoBehaviour {

	private GameObject guiObject;
	private Camera guiCamera;

	void Start () {
		Screen.showCursor = false;
		guiObject = GameObject.Find("GUI");
		guiCamera = guiObject.camera;
		
		gameObject.renderer.enabled = true;
	} //Start
	
	void LateUpdate() {
		transform.position = new Vector3(guiCamera.ScreenPointToRay(Input.mousePosition).origin.x, guiCamera.ScreenPointToRay(Input.mousePosition).origin.y, -11);
	} //LateUpdate

	
} //MousePointerMenu
