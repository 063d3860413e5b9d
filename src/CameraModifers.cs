/*
 * Eases the orthographic size of the scene cameras and the offset of the player's camera point
 * over time. Enter requests are staged in the enter fields and applied 0.1 seconds later through
 * Invoke, while exits apply at once. Update moves the camera point toward its parent's position
 * plus the offset, and lerps each camera in otherCameras from the starting size to the target.
 */
using UnityEngine;

public class CameraModifers : MonoBehaviour
{
	private float timePassed;
		
	public Camera[] otherCameras;
	private Camera[] cameraArray;
	private Camera mainCamera;
	
	private float cameraSize;
	private float targetZoom;
	private float zoomTime;
	
	private float enterZoomTime;
	private float enterZoomSize;
	
	private Vector3 targetOffset;
	private Vector3 targetPosition;
	
	private Transform aaruCameraPoint;
	private Transform aaruTransform;
	
	private float offsetTime;
	private float enterOffsetTime;
	private Vector3 enterOffset;
	
	private bool doZoom = false;
	private bool doOffset = false;

	void Start () 
	{
		mainCamera = Camera.main;
		CameraSearch();
	}
	
	void CameraSearch()
	{
		aaruCameraPoint = GameObject.Find("MainCharacterCameraPoint").transform;
		aaruTransform = aaruCameraPoint.parent.transform;
		
		cameraArray = FindObjectsOfType(typeof(Camera)) as Camera[];
		// Gathers every camera except those named "GUI" into an array sized for all cameras but
		// one.
		otherCameras = new Camera[(cameraArray.Length - 1)];
		
		int otherCount = 0;
		for (int i = 0; i < cameraArray.Length; i++)
		{
			if (cameraArray[i].name != "GUI")
			{
				otherCameras[otherCount] = cameraArray[i];
				otherCount += 1;
			}
		}
	}
	
	public void ZoomEnter(float zoomSize, float changeTime)
	{
		enterZoomSize = zoomSize;
		enterZoomTime = changeTime;
		
		Invoke("DoZoomEnter", 0.1F);
	}
	
	private void DoZoomEnter()
	{
		timePassed = 0;
		
		// The start size and the stop test both read Camera.main, yet only otherCameras are
		// resized, so Camera.main must be in that array for the zoom to finish.
		cameraSize = mainCamera.orthographicSize;
		targetZoom = enterZoomSize;
		zoomTime = enterZoomTime;
		doZoom = true;
	}
	
	public void ZoomExit(float zoomSize, float changeTime)
	{
		timePassed = 0; 
		
		cameraSize = mainCamera.orthographicSize;
		targetZoom = zoomSize;
		zoomTime = changeTime;
		doZoom = true;
	}
	
	
	public void OffsetEnter(Vector3 theOffset, float changeTime)
	{
		enterOffset = theOffset;
		enterOffsetTime = changeTime;
		
		Invoke("DoOffsetEnter", 0.1F);
	}
	
	private void DoOffsetEnter()
	{
		targetOffset = enterOffset;
		offsetTime = enterOffsetTime;
		doOffset = true;
	}
	
	public void OffsetExit(float changeTime)
	{
		targetOffset = Vector3.zero;
		offsetTime = changeTime;
		doOffset = true;
	}
	
	void Update () 
	{
		if (doOffset)
		{
			// Recomputed every frame so the target follows the moving player.
			targetPosition = aaruTransform.position + targetOffset;
	
			if (aaruCameraPoint.position == targetPosition)
			{
				doOffset = false;
				// Returning here also skips the zoom step for this frame.
				return;
			}
			
			// Here offsetTime acts as a speed in units per second, whereas for zoom the same
			// changeTime is a duration.
			aaruCameraPoint.position = Vector3.MoveTowards(aaruCameraPoint.position, targetPosition, offsetTime * Time.deltaTime);
		}
		
		if (doZoom)
		{	
			if (mainCamera.orthographicSize == targetZoom)
			{
				doZoom = false;
				return;
			}
			
			timePassed += Time.deltaTime;
			
			for (int i = 0; i < otherCameras.Length; i++)
			{
				// Lerp clamps its factor at 1, so with zoomTime 1.5 the size reaches the target
				// 1.5 seconds after the zoom starts.
				otherCameras[i].orthographicSize = Mathf.Lerp(cameraSize, targetZoom, timePassed / zoomTime);
			}
		}
	}
}

/// <summary>
/// Serializable pair of zoom sizes that CameraMod passes on enter and on exit.
/// </summary>
[System.Serializable]
public class CameraModZoom
{
	public float enterZoomSize = 11.0F;
	public float exitZoomSize = 11.0F;
}
