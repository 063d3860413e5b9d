/*
 * Adds an AspectUtility on wake, applies it, and reapplies it whenever a RunAspectUtility message
 * arrives.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour
{	
	AspectUtility cameraAspect;

	void Awake()
	{	
		cameraAspect = gameObject.AddComponent<AspectUtility>();
		
		cameraAspect.SetCamera();
	}
	
	void RunAspectUtility()
	{	
		cameraAspect.SetCamera();
	}
}
