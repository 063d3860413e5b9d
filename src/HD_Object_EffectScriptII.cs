/*
 * At Awake, copies the inspector's texture scale and two parameter vectors into this renderer's
 * own material instance, and destroys that instance in OnDestroy. initializeInEditor writes the
 * scale to the shared material, while updateEffect still writes to the instance.
 */
using UnityEngine;

public class HD_Object_EffectScriptII : MonoBehaviour 
{
    public Vector2 scale = new Vector2(1.0f, 1.0f);
    public Vector4 shaderParams = new Vector4(0.35f, 0.2f, 0.7f, 1.0f);
    public Vector4 noiseParams = new Vector4(0.03f, 0.015f, 6.5f, 0.0f);

	// Use this for initialization
	void Awake () 
    {
        initialize ();
	}

    void updateEffect()
    {
      renderer.material.SetVector ("_shaderParams", shaderParams);
      renderer.material.SetVector ("_noiseParams", noiseParams);
    }

    void initialize()
    {
      renderer.material.SetTextureScale ("_dudv", new Vector2(scale.x,scale.y));
      updateEffect ();
    }

    public void initializeInEditor()
    {
      renderer.sharedMaterial.SetTextureScale ("_dudv", new Vector2(scale.x,scale.y));
      updateEffect ();
    }

    float wrapRange0max(float value , float max)
    {
      return value % max;
    }

    void OnDestroy()
    {
      Destroy (renderer.material);
    }
}
