/*
 * Letterboxes or pillarboxes every camera under the "Cameras" object so the drawn area keeps a
 * 16:9 shape, and adds a black background camera to fill the bars. SetCamera can be run again
 * after a resize; when the screen already matches, it restores full-screen rects and removes the
 * background camera.
 */
using UnityEngine;

public class AspectUtility : MonoBehaviour
{
	public Camera[] theCameras;
	
	private Camera backgroundCam;
	private GameObject mainCamera;
	
	private float wantedAspectRatio = (16.0f/9.0f);
	
	public void SetCamera()
	{
		mainCamera = GameObject.Find("Cameras");
	
		theCameras = mainCamera.GetComponentsInChildren<Camera>();
		
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		float screenAspectRatio = screenWidth / screenHeight;
		
		// Both ratios are cut to two decimals before comparing, so 1920x1080 (1.7777) and 16/9
		// both become 1.77 and count as equal.
		if ((int)(screenAspectRatio * 100) / 100.0f == (int)(wantedAspectRatio * 100) / 100.0f)
		{
			for (int i = 0; i < theCameras.Length; i++)
			{
				theCameras[i].rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
			}
			
			if(backgroundCam)
			{
				Destroy(backgroundCam.gameObject);
			}
			
			return;
		}
		
		
		if (screenAspectRatio > wantedAspectRatio)
		{
			// Wider screen: an aspect of 2.0 gives inset 1 - 1.777/2 ≈ 0.111, so each camera spans
			// 0.889 of the width with about 0.056 of bar on each side.
			float inset = 1.0f - wantedAspectRatio / screenAspectRatio;
			
			for (int i = 0; i < theCameras.Length; i++)
			{
				theCameras[i].rect = new Rect(inset / 2, 0.0f, 1.0f - inset, 1.0f);
			}
		}
		else
		{
			float inset = 1.0f - screenAspectRatio / wantedAspectRatio;
			
			for (int i = 0; i < theCameras.Length; i++)
			{
				theCameras[i].rect = new Rect(0.0f, inset / 2, 1.0f, 1.0f - inset);
			}
		}
		
		// Depth -7 draws it before cameras of higher depth; a cullingMask of 0 renders no objects,
		// so it only clears to black.
		if (!backgroundCam)
		{
			backgroundCam = new GameObject("BackgroundCam", typeof(Camera)).camera;
			
			backgroundCam.depth = -7;
			backgroundCam.clearFlags = CameraClearFlags.SolidColor;
			backgroundCam.backgroundColor = Color.black;
			backgroundCam.cullingMask = 0;
		}
	}
}
