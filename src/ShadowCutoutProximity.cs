/*
 * Each frame, sets the effect's background darkness from the x/y distance between this object and
 * the camera.
 */
using UnityEngine;


public class ShadowCutoutProximity : MonoBehaviour
{
    public GameObject effectCamera;
    public float maxDistance;
    public float gradientDistance;


    void Awake()
    {
      if(null == effectCamera)
      {
        effectCamera = GameObject.FindGameObjectWithTag ("MainCamera");
      }
    }


    void Update()
    {
	    float distance = Vector2.Distance(new Vector2(gameObject.transform.position.x, gameObject.transform.position.y), new Vector2(effectCamera.transform.position.x, effectCamera.transform.position.y));
        float proximity = maxDistance - distance;

        // With maxDistance 10 and gradientDistance 4, a distance of 8 gives proximity 2 and
        // darkness 0.5; 10 or more gives 1, and 6 or less gives 0.
        effectCamera.GetComponent<SC_ShadowCutoutIE>().m_BackgroundDarkness = 1.0f - Mathf.Clamp(proximity, 0.0f, gradientDistance) / gradientDistance;
    }
}
