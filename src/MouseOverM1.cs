/*
 * Sends buttonMessage with buttonVar to receiverObject when the left mouse button is released over
 * this object's collider.
 */
using UnityEngine;

public class MouseOverM1 : MonoBehaviour {

	public GameObject receiverObject;
	public int buttonVar;
	public string buttonMessage = string.Empty;

	void OnMouseOver() {
		
		if (Input.GetKeyUp(KeyCode.Mouse0)) {
			receiverObject.SendMessage(buttonMessage, buttonVar);
		} //if
		
	} //OnMouseOver

} //MouseOverM1
