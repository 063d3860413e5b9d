/*
 * On start, hands the scene's "MainCharacterCameraPoint" transform to the required cameraScrolling
 * component as its target, passing true as the second argument.
 */
using UnityEngine;

[RequireComponent (typeof(cameraScrolling))]
public class CameraFocus : MonoBehaviour 
{
	cameraScrolling cameraScrolling;
	public Transform[] targets = new Transform[0];
	
	Transform firstTarget;
	
	void Awake()
	{
		cameraScrolling = GetComponent<cameraScrolling>();
	}

	void Start () 
	{
		firstTarget = GameObject.Find("MainCharacterCameraPoint").transform;
		cameraScrolling.SetTarget(firstTarget,true);
	}
}
