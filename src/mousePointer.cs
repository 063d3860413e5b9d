/*
 * Shows either a mouse-driven crosshair sprite or a console cursor, chosen once in Start from the
 * gamepad setting, and plays or rewinds the matching crosshair animation.
 */
using UnityEngine;

public class mousePointer : MonoBehaviour {
	private tk2dAnimatedSprite cursorConsAnim;
	private tk2dAnimatedSprite cursorAnim;
	private GameObject guiObject;
	private Camera guiCamera;
	private bool gamePad;
	private bool mCursorOn;
	private bool doAnim = true;
	public GameObject ballAlive;
	
	void Start(){
		Aaru.Instance.GetGameObject();
		gamePad = GameInfo.Instance.GamePad;
		Screen.showCursor = false;
		cursorAnim = transform.GetComponent<tk2dAnimatedSprite>();
		cursorConsAnim = GameObject.Find("Cursor_close").GetComponent<tk2dAnimatedSprite>();
		// Mouse mode shows this sprite and moves it with the pointer; gamepad mode hides it and
		// shows the console cursor, taking ballAlive from that cursor's first child.
		if(!gamePad){
			guiObject = GameObject.Find("GUI");
			guiCamera = guiObject.camera;
			gameObject.renderer.enabled = true;
			mCursorOn = true;
			cursorConsAnim.gameObject.renderer.enabled = false;
		}else{
			ballAlive = cursorConsAnim.transform.GetChild(0).gameObject;
			cursorConsAnim.renderer.material.renderQueue = 3003;
			ballAlive.renderer.material.renderQueue = 3003;
			gameObject.renderer.enabled = false;
			mCursorOn = false;
			cursorConsAnim.gameObject.renderer.enabled = true;
		}
	}
	
	void LateUpdate () {
		// Projects the mouse position through the GUI camera, keeping only x and y and fixing z at
		// -11.
		if(mCursorOn)transform.position = new Vector3(guiCamera.ScreenPointToRay(Input.mousePosition).origin.x, 
			guiCamera.ScreenPointToRay(Input.mousePosition).origin.y ,-11f);
    }
	
	/// <summary>
	/// State 1 plays the animation once until state 0 rewinds it to frame 0 and rearms doAnim;
	/// other values do nothing.
	/// </summary>
	public void CursorAnimate(int state){
		if(state==1 && doAnim){
			if(!gamePad){
				cursorAnim.Play("Crosshair");
			}else{
				cursorConsAnim.Play("CrosshairConsole");
			}
			doAnim = false;
		}
		if(state==0){
			if(!gamePad){
				cursorAnim.SetFrame(0);
				cursorAnim.Stop();
			}else{
				cursorConsAnim.SetFrame(0);
				cursorConsAnim.Stop();
			}
			doAnim = true;
		}
	}
	
	public void BulletAlive(bool state){
		ballAlive.SetActive(state);
	}
}
