/*
 * Runs the outro scene: it loads a web image for the background, keeps this object under the mouse
 * pointer, and quits on the "Esc" button.
 */
using UnityEngine;
using System.Collections;

public class Outro : MonoBehaviour 
{
	public Renderer changableBG;

	IEnumerator Start()
	{
		WWW www = new WWW("http://studio.example/demo/image.jpg");
		yield return www;
		// Only an image 1080 pixels tall replaces the background.
		if(www.texture.height == 1080)
		{
			changableBG.material.mainTexture = www.texture;
		}
	}

	void LateUpdate()
	{
		transform.position = new Vector3(Camera.main.ScreenPointToRay(Input.mousePosition).origin.x,Camera.main.ScreenPointToRay(Input.mousePosition).origin.y,-4f);
	}
	
	private void Update()
	{
		if (Input.GetButtonDown("Esc"))
		{
			Application.Quit();
		}
	}
	
	private void OnDisable()
	{
		StopAllCoroutines();
	}
}
