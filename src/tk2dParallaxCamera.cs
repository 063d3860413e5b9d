#if !(UNITY_FLASH || UNITY_WP8 || UNITY_METRO)
#if UNITY_3_5
    #define UNITY_3_5_OR_NEWER
#else
    #define UNITY_4_OR_NEWER
#endif
#endif

using UnityEngine;

[System.Serializable]
public class tk2dParallaxLayer {
    public Camera	camera;
    public float	xSpeed = 1.0f;
    public float	ySpeed = 1.0f;
	[System.NonSerialized][HideInInspector]
    public Transform transform;
}

public class tk2dParallaxCamera : MonoBehaviour 
{
	public tk2dParallaxLayer[]	layers;
	
	public float rootXPosition;
	public float rootYPosition; 
	
	void Start () 
	{
		rootXPosition = transform.position.x;
		rootYPosition = transform.position.y;
		
		if (layers == null) layers = new tk2dParallaxLayer[0];
		
		foreach (tk2dParallaxLayer layer in layers) 
		{
			if (layer.camera != null) 
			{
				layer.transform = layer.camera.transform;
			}
		}
		
	}
	
	public void ResetOffsets()
	{
		rootXPosition = transform.position.x;
		rootYPosition = transform.position.y;
		
		float xOffset = transform.position.x - rootXPosition;
		float yOffset = transform.position.y - rootYPosition;
		
		foreach (tk2dParallaxLayer layer in layers) 
		{
			if (layer.transform != null) 
			{ 
				layer.transform.position = new Vector3(rootXPosition + (xOffset * layer.xSpeed),
	                                                     rootYPosition + (yOffset * layer.ySpeed),
	                                                     -10.0f);
			}
		}
	}
	
	void LateUpdate() 
    {
		float xOffset = transform.position.x - rootXPosition;  
		float yOffset = transform.position.y - rootYPosition;
		
        foreach (tk2dParallaxLayer layer in layers) 
        {
			if (layer.transform != null) 
			{ 
            	layer.transform.position = new Vector3(rootXPosition + (xOffset * layer.xSpeed),
	                                                     rootYPosition + (yOffset * layer.ySpeed),
	                                                     -10.0f);
			}
		}
	}
}
