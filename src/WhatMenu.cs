/*
 * Picks the first menu after a 0.2 second delay. With no world selected (-1), it sets the camera
 * to z -5 and size 28 and opens the start menu; otherwise it opens the selection menu. It then
 * fades in from black. Menus are switched by sending ChangeMenu with a number to this object.
 */
using UnityEngine;
using System.Collections;

public class WhatMenu : MonoBehaviour {

	public GameObject startMenu;
	public GameObject selectionMenu;
	
	private string[] musicMenu = new string[] {"musicMenu"};

	
	IEnumerator Start () {
		
		GameInfo.Instance.GamePad = false;
		
		startMenu.SetActive(false);
		
		yield return new WaitForSeconds(.2f);
		
		if (GameInfo.Instance.WorldSelected == -1) {
			
			Camera.main.transform.position = new Vector3(0, 0, -5);
			Camera.main.orthographicSize = 28;
			StartMenu();
		} else {
			SelectionMenu();
		}
		
		CameraFullscreenEffects camFullEffect = (CameraFullscreenEffects)FindObjectOfType(typeof(CameraFullscreenEffects));
		camFullEffect.BlackFade(false);
	
		
	} //Start
	
	
	public void StartMenu () {
		gameObject.SendMessage("ChangeMenu", 1);
		
		// Music is restarted only when musicMenu is not already playing.
		if(!AudioController.IsPlaying("musicMenu")) {
			AudioController.StopMusic(2.0f);
			AudioController.ClearPlaylist();
			AudioController.SetMusicPlaylist(musicMenu);
			AudioController.PlayMusicPlaylist ();
		}
		
		startMenu.SetActive(true);
	} //StartMenu
	
	void SelectionMenu () {
	
		if (GameInfo.Instance.WorldSelected < 0) {
			GameInfo.Instance.WorldSelected = 0;
		}
		
		// Menu numbers start at 3 for world 0, so world 2 sends ChangeMenu 5. A negative selection
		// is set to 0 first.
		gameObject.SendMessage("ChangeMenu", (GameInfo.Instance.WorldSelected + 3));
		
		selectionMenu.SetActive(true);
	} //SelectionMenu
	
} //WhatMenu
