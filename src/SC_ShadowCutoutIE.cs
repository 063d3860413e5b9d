/*
 * Camera image effect that mixes a per-frame alpha map into the image. Before the frame renders, a
 * hidden copy of the camera draws only "ShadowCutoutLayer" objects onto a background whose alpha
 * is m_BackgroundDarkness. When qualityLevel is above 0, it first draws the named foreground layer
 * into _foregroundStencilMap. OnRenderImage then blits the source through the inherited material
 * with that alpha map and releases both textures. SC_Monitor instances read _foregroundStencilMap
 * and getShadername, and enabling or disabling this component broadcasts ToggleEffect to each
 * monitor's object.
 */
using UnityEngine;

/*
 * Main effect script to be parented to the camera, shows RenderTexture in the Inspector for debug reasons. (needs camera with method "OnRenderImage()" that draws results onto the final image.)
 */
 
[AddComponentMenu ("Image Effects/Custom/ShadowCutout")]

public class SC_ShadowCutoutIE : ImageEffectBase
{

	[Range(0.0f, 1.0f)] 			public float m_BackgroundDarkness 		= 0.1f;			// determines effect darknes in relation to the effect-layer
	/// <summary>
	/// This value also indexes the two-entry shaderName array, so it has to stay 0 or 1.
	/// </summary>
	[Range(0, 1)]					public int qualityLevel 				= 0;


    private bool created = false;

    public RenderTexture _foregroundStencilMap;
	public RenderTexture _alphaMapRenderTex;
    public string foregroundLayerName;

    private GameObject shadowCutoutCam;

    private string[] shaderName;

    private void Awake()
    {
        // Sized once from the camera's pixel size, unlike the alpha map, which is resized when the
        // camera changes.
        _foregroundStencilMap = new RenderTexture((int)camera.pixelWidth, (int)camera.pixelHeight, 1);
        shaderName = new string[2] { "Custom/SCAlphaMap", "Custom/SCAlphaMapStencilMap" };
    }

	void Start () 
    {
        // Unity calls OnEnable before Start, so this flag keeps the first enable from toggling
        // monitors; only later re-enables do.
        created = true;
    }

    void OnPreRender()
    {
	  prepareShadowCutoutCam ();
	  if (qualityLevel > 0)
	  {
	    drawForegroundStencilMap();
	  }
	  drawShadowCutoutAlphaMap();
	}

    void prepareShadowCutoutCam()
    {
        if (!shadowCutoutCam)
        {
            shadowCutoutCam = new GameObject("ShadowCutoutCamera");
            shadowCutoutCam.AddComponent<Camera>();
            // The helper camera stays disabled and draws only through the explicit Render calls;
            // CopyFrom re-syncs it with the main camera every frame.
            shadowCutoutCam.camera.enabled = false;
            shadowCutoutCam.camera.hideFlags = HideFlags.HideAndDontSave;
        }

        shadowCutoutCam.camera.CopyFrom(camera);
    }

	void drawShadowCutoutAlphaMap()
	{
        // Pixels that no quad covers keep the darkness value as their alpha.
        shadowCutoutCam.camera.backgroundColor = new Color(0, 0, 0, m_BackgroundDarkness);
        shadowCutoutCam.camera.clearFlags = CameraClearFlags.SolidColor;
        shadowCutoutCam.camera.cullingMask = 1 << LayerMask.NameToLayer("ShadowCutoutLayer");

        // The texture is made once and again only when the camera's size changes (the old one is
        // destroyed); each frame only its contents are released after the blit.
        if (!_alphaMapRenderTex || _alphaMapRenderTex.width != (int)camera.pixelWidth || _alphaMapRenderTex.height != (int)camera.pixelHeight)
        {
            Destroy(_alphaMapRenderTex);
            _alphaMapRenderTex = new RenderTexture((int)camera.pixelWidth, (int)camera.pixelHeight, 1);
            // The alpha map needs no depth buffer.
            _alphaMapRenderTex.depth = 0;
        }
        shadowCutoutCam.camera.targetTexture = _alphaMapRenderTex;
        shadowCutoutCam.camera.Render();
	}

    void drawForegroundStencilMap()
    {
        shadowCutoutCam.camera.backgroundColor = new Color(0, 0, 0, 0);
        shadowCutoutCam.camera.clearFlags = CameraClearFlags.SolidColor;
        // Clearing to alpha 0 leaves every pixel without a foreground object at zero in the
        // stencil map.
        shadowCutoutCam.camera.cullingMask = 1 << LayerMask.NameToLayer(foregroundLayerName);
        shadowCutoutCam.camera.targetTexture = _foregroundStencilMap;
        shadowCutoutCam.camera.Render();
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination) 
	{ 
        material.SetTexture ("_AlphaMap", _alphaMapRenderTex);
		Graphics.Blit(source, destination, material, 0);
	    clearTextures();
	}

    void clearTextures()
    {
        // The stencil map is released even when qualityLevel is 0 and it was not drawn this frame.
        _foregroundStencilMap.Release();
        _alphaMapRenderTex.Release();
    }
    
    void OnDestroy()
    {
      DestroyObject (shadowCutoutCam);
      Destroy (_foregroundStencilMap);
      Destroy (_alphaMapRenderTex);
    }

    void OnEnable()
    {
      if(created)
      {
        toggleEffects(true);
      }
    }

    void OnDisable()
    {
      // The base class's disable step runs before the monitors hide their quads.
      base.OnDisable();
      toggleEffects(false);
    }

    public void toggleEffects(bool toggle)
    {
      SC_Monitor[] mons = (SC_Monitor[]) FindObjectsOfType (typeof(SC_Monitor));
      foreach(SC_Monitor mon in mons)
      {
        // BroadcastMessage reaches ToggleEffect on the monitor's object and any of its children.
        mon.gameObject.BroadcastMessage ("ToggleEffect", toggle);
      }
    }

    public string getShadername(bool stencilShader)
    {
        // true always selects "Custom/SCAlphaMap"; false lets qualityLevel choose: 0 gives the
        // same shader, and 1 gives the stencil variant.
        return stencilShader ? shaderName[0] : shaderName[qualityLevel];
    }

	public void setDarknessLevel(float value)
	{
		m_BackgroundDarkness = Mathf.Clamp01(value);
	}
}
