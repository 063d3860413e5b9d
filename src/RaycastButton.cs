/*
 * On left mouse release, when GameInfo allows clicks, casts a camera ray through the cursor and
 * sends "ButtonPressed" to a "Button"-tagged object hit within 100 units.
 */
using UnityEngine;

public class RaycastButton : MonoBehaviour {

		Ray rayCast;
		RaycastHit rayHit;
		bool canClick = true;

		// Use this for initialization
		void Start () {
	
		}

		// Update is called once per frame
		void Update () {
				if (Input.GetKeyUp (KeyCode.Mouse0) && GameInfo.Instance.CanClick) {
						rayCast = Camera.main.ScreenPointToRay (Input.mousePosition);
			
						if (Physics.Raycast (rayCast , out rayHit, 100.0f) && rayHit.transform.tag == "Button") {
								// In level 2, GamePad is cleared before the button gets its
								// message.
								if(Application.loadedLevel == 2)
									GameInfo.Instance.GamePad = false;
								rayHit.transform.SendMessage ("ButtonPressed");
						}
				}
		}
}
