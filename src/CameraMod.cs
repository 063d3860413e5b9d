/*
 * Trigger volume that asks the parent's CameraModifers to zoom and/or shift the camera point when
 * the player enters, and to undo that on exit, passing changeTime_Speed both times.
 */
using UnityEngine;

public class CameraMod : MonoBehaviour
{
	public bool cameraZoom;
	public CameraModZoom zoom;
	
	public bool cameraOffset;
	public Vector3 targetOffset;
	
	public float changeTime_Speed = 1.5F;
		
	private CameraModifers cameraModifiersScript;
		
	void Start () 
	{
		cameraModifiersScript = transform.parent.GetComponent<CameraModifers>();
	}
	
	void OnTriggerEnter (Collider hit) 
	{ 
		if (hit.gameObject.tag == "Player") 
		{
			// Enter uses zoom.enterZoomSize and exit uses zoom.exitZoomSize, so the exit size must
			// match the zoom the level should return to.
			if (cameraZoom) cameraModifiersScript.ZoomEnter(zoom.enterZoomSize, changeTime_Speed);
			if (cameraOffset) cameraModifiersScript.OffsetEnter(targetOffset, changeTime_Speed);
		}
	}
	
	void OnTriggerExit (Collider hit)
	{ 
		if (hit.gameObject.tag == "Player") 
		{
			if (cameraZoom) cameraModifiersScript.ZoomExit(zoom.exitZoomSize, changeTime_Speed);
			if (cameraOffset) cameraModifiersScript.OffsetExit(changeTime_Speed);
		}
	}
}
