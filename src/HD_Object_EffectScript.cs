/*
 * Animates the "_dudv" texture on this object's renderer material, but only while the object is
 * visible. Awake sets the tiling and the "scale" float. OnBecameVisible starts a coroutine that
 * moves the texture offset, waits, and restarts itself. The isRunning flag keeps a second loop
 * from starting, and OnBecameInvisible clears the flag and stops the loop by name.
 */
using UnityEngine;
using System.Collections;

public class HD_Object_EffectScript : MonoBehaviour 
{
    [Range(0.0f, 0.05f)]
    public float scale = 0.0125f;

    [Range(0.1f, 10.0f)]
    public float scaleX = 1f;

    [Range(0.0f, 1.0f)]
    public float cosSpeed = 0.0f;
    
    [Range(0.1f, 10.0f)]
    public float scaleY = 1f;

    [Range(0.0f, 1.0f)]
    public float speed = 0.25f;

    public float updateRate = 25.0f;

    private Vector2 textureScale;
    private bool isRunning;

	// Use this for initialization
	void Awake () 
    {
        textureScale = new Vector2(scaleX, scaleY);
        initialize ();
	}
	
	IEnumerator updater()
    {
        updateEffect();
        // An updateRate of 25 waits 0.04 s; any rate below 1 is treated as 1, so each wait is at
        // most one second.
        yield return new WaitForSeconds(1.0f/Mathf.Max(1.0f, updateRate));
        // The flag is cleared first so that startRoutine's guard lets the loop start itself again.
        isRunning = false;
        startRoutine();
    }

    void updateEffect()
    {
        // x sways on a cosine with amplitude 0.003 times scaleX, and y scrolls at speed times
        // scaleY per second, wrapped by % into (-1, 0]: time 3.5, speed 0.25, scaleY 1 gives
        // -0.875.
        renderer.material.SetTextureOffset("_dudv", new Vector2(Mathf.Cos(Time.time * cosSpeed * 100f) * 0.003f * textureScale.x, wrapRange0max(Time.time*-speed*textureScale.y, 1)));
    }

    void initialize()
    {
        textureScale = new Vector2(scaleX, scaleY);
        renderer.material.SetTextureScale ("_dudv", textureScale);
        renderer.material.SetFloat ("scale", scale);
    }


    public void initializeInEditor()
    {
      textureScale = new Vector2(scaleX, scaleY);
      // sharedMaterial changes the material asset itself, which every renderer using it shares.
      renderer.sharedMaterial.SetTextureScale ("_dudv", textureScale);
      renderer.sharedMaterial.SetFloat ("scale", scale);
    }

    void startRoutine()
    {
      if(!isRunning)
      {
        isRunning = true;
        StartCoroutine(getUpdater());
      }
    }

    void stopRoutine()
    {
      isRunning = false;
      StopCoroutine (getUpdater());
    }

    string getUpdater()
    {
      return "updater";
    }

    public void OnBecameVisible()
    {
        startRoutine ();
    }

    public void OnBecameInvisible()
    {
      stopRoutine();
    }
  
    float wrapRange0max(float value , float max)
    {
      return value % max;
    }
}
