using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/*
 * Main functionality of the effect, drawing the masked sprite and controlling animations over time.
 * (GameObject with the tag set in "effectCameraTag" needs to be in the scene)
 */

public class SC_Monitor : MonoBehaviour 
{
	/// <summary>
	/// Child quad that carries the mask texture on the cutout layer.
	/// </summary>
	GameObject quad;

	public string effectCameraTag = "MainCamera";	// tag of the camera holding the effect script.

	[Range(0.0f, 100f)] 			public float m_SizeX= 5.0f;					// setting effect Size
	[Range(0.0f, 100f)] 			public float m_SizeY= 5.0f;
	public Texture2D 				m_AlphaMap;									// definess shape of the mask, using rgb for coloured light/dark light effects, use only alpha channel for shadow cutout effects.
	
	// checking if effect is a static light
	public bool staticLight;

	private SC_ShadowCutoutIE master;

	// toggles redering to alpha chanell only or rgb.
	public bool coloredLight;
	public Color m_ColorHue			= Color.white;
	[Range(0.0f, 1.0f)] 
	public float m_ColorHueIntensity;

	// default value: animatinonOptions[0]
	public int animationOptionsIndex = 0;


	public string[] animationOptions = new string[3]{"Curved Scale", "Sprite Set", "Custom"};

	public enum AnimationStyle{
		Curve,
		Sprite,
		None = -1
	}

	public bool animated;
	public bool spriteAnimation;
	public bool animateScale;
	public AnimationStyle animationStyle = AnimationStyle.None;
	public bool spriteIsPlaying;
	private bool spriteWasPlaying;

	// determines wether or not a sprite animation will play automatically on start;
	public bool autoPlaySprite = true;	

	// a matrix of usable images for sprite animation.
	public Vector2 spriteTileing;

	// amount of frames that the animation will start with (lead in animation), should be 1 or higher, if set to 0, the animation starts at the beginning every time.
	public int leadInFrames  = 0;  
	private bool leadIn;

	public float spriteFramerate;
	// current frame index
	private int spriteCurrFrame = 0;			
	private float spriteStartTime;
	public Vector2[] spriteVectorIndex;
	public int spriteTotalFrames;

	public bool _ignoreForegroundStencil = true;
	
	// transform animation settings
	public AnimationCurve xCurve = AnimationCurve.Linear (0, 5, 10, 10);
	public AnimationCurve yCurve = AnimationCurve.Linear (0, 5, 10, 10);
	public bool uniform;
	public AnimationClip animClipX;
	public AnimationClip animClipY;

	public void Awake()
	{
		// FindGameObjectWithTag returns null with no tagged object; master stays null then.
		GameObject effectCamera = GameObject.FindGameObjectWithTag (effectCameraTag);
		master = effectCamera ? effectCamera.GetComponent<SC_ShadowCutoutIE> () : null;
		if (master == null)
        {
			// Without the effect camera the monitor disables itself and builds no quad.
			enabled = false;
			return;
		}
		
		prepareQuad ();
		
		if(staticLight)
		{
			quad.isStatic = true;
		}
	}
	
	public void Start () 
	{
		if(animated)
		{
			// Clips and sprite tables must exist before updateMonitor and startAnimation use them.
			setAnimator ();
		}

		updateMonitor ();

		if (animated) 
		{
			startAnimation ();
			
			if(!autoPlaySprite)
			{
				// setSpriteAnimator may have started playback already, so it is stopped here.
				stopSprite();
			}
		}
	}

	private void prepareQuad()
	{
		quad = new GameObject ("EffectQuad");
		quad.AddComponent <MeshFilter>();
		Mesh quadMesh =  (Mesh)Instantiate (Resources.Load ("AA_Image_Effect_Resources/IE_Quad_1x1"));
		quad.GetComponent <MeshFilter>().mesh = quadMesh;
		quad.AddComponent <MeshRenderer>(); 
		quad.transform.parent   = gameObject.transform;
		quad.transform.rotation = gameObject.transform.rotation;
		// Dividing by the parent's z scale keeps the quad 10 world units ahead whatever that scale
		// is.
		quad.transform.localPosition = new Vector3(0, 0, 10/ quad.transform.parent.localScale.z);
		// Only this layer is rendered into the alpha map by SC_ShadowCutoutIE.
		quad.layer = LayerMask.NameToLayer ("ShadowCutoutLayer");
		
		quad.renderer.castShadows = false;
		quad.renderer.receiveShadows = false;
	}

	private void updateMonitor()
	{
		updateMaterial ();

		if (animated && animationStyle == AnimationStyle.Curve) 
		{
			updateCurveAnimator();
		}
	}

	/// <summary>
	/// Not started in this class.
	/// </summary>
	IEnumerator updateMonitorTest()
	{
		updateMonitor ();
		yield return new WaitForSeconds (1.0f);
		StartCoroutine (updateMonitorTest());
	}

    public void updateMaterial()
    {
        quad.renderer.material.shader = Shader.Find(master.getShadername(_ignoreForegroundStencil));

        if (animated && animationStyle == AnimationStyle.Curve)
        {
            // For curve animation the scale starts at zero and is driven by the clip.
            quad.transform.localScale = new Vector3(0, 0, 0);
        }
        else
        {
            quad.transform.localScale = new Vector3(m_SizeX, m_SizeY, 1);
        }

        quad.renderer.material.SetTexture("_MainTex", m_AlphaMap);

        // The stencil is only bound when the effect camera has created it.
        RenderTexture foregroundLayer = master._foregroundStencilMap;
        if (null != foregroundLayer)
        {
            quad.renderer.material.SetTexture("_FGStencil", foregroundLayer);
            quad.renderer.material.SetFloat("_IgnoreStencilValue", _ignoreForegroundStencil ? 1f : 0f);
        }

        if (!coloredLight)
        {
            // Non-colored lights lose their intensity setting, as it is overwritten here.
            m_ColorHueIntensity = 0;
        }

        quad.renderer.material.SetVector("_ColorHue", m_ColorHue);
        quad.renderer.material.SetFloat("_ColorHueIntensity", m_ColorHueIntensity);
    }
	// called by the MasterEffect "SC_ShadowCutoutIE" on enable and disable, this prevents the quad from covering all other rendered items in the final image.
	public void ToggleEffect(bool toggle)
	{
		if (!toggle) 
		{
			// Remembers playback so re-enabling resumes a sprite only if it was playing.
			spriteWasPlaying = spriteIsPlaying;
			if (animated) stopAnimation();
		} 
        else 
		{
            updateMonitor();
			// Curve animations always restart on enable; sprites only if they were playing. Without
			// animated there is no clip or frame table to play.
			if(animated && (animationStyle != AnimationStyle.Sprite || spriteWasPlaying))
			{
				startAnimation();
			}
		}

        if (null != quad)
        {
            quad.SetActive(toggle);
        }
	}

	private void setAnimator()
	{
		if(animationStyle == AnimationStyle.Curve)
		{
			setCurveAnimator();

		}else if(animationStyle == AnimationStyle.Sprite)
		{
			setSpriteAnimator();
		}
	}

	private void startAnimation()
	{
		if (animationStyle == AnimationStyle.Sprite)
		{
			playSprite();
		}
        else if (animationStyle == AnimationStyle.Curve)
		{
			playCurveAnimation(true);
		}
	}

	private void stopAnimation()
	{
		if (animationStyle == AnimationStyle.Sprite)
		{
			stopSprite();
		} 
        else if (animationStyle == AnimationStyle.Curve)
		{
			playCurveAnimation(false);
		}
	}
	
	private void setCurveAnimator()
	{
		// The clip animates the quad, not this object, as SetCurve uses an empty path.
		quad.AddComponent<Animation> ();
		animClipX = new AnimationClip ();
		updateCurveAnimator();
		quad.animation.AddClip (animClipX, "Clip1");
	}

	private void updateCurveAnimator()
	{
		if(uniform)
		{
			animClipX.SetCurve(string.Empty, typeof(Transform), "localScale.x", xCurve);
			animClipX.SetCurve(string.Empty, typeof(Transform), "localScale.y", xCurve);
		}else{
			animClipX.SetCurve(string.Empty, typeof(Transform), "localScale.x", xCurve);
			animClipX.SetCurve(string.Empty, typeof(Transform), "localScale.y", yCurve);
		}

		// ClampForever holds the last curve value after the clip ends.
		animClipX.wrapMode = WrapMode.ClampForever;
	}

	private void playCurveAnimation(bool play)
	{
		if(play)
		{
			quad.animation.Play("Clip1");
		}else{
			quad.animation.Stop("Clip1");
		}
	}

	IEnumerator spriteAnimationRoutine()
	{
		// Shows the current frame, waits, advances, then starts itself again by name so
		// StopCoroutine can stop it.
		quad.renderer.material.SetTextureOffset("_MainTex", spriteVectorIndex[spriteCurrFrame]);
		yield return new WaitForSeconds(1.0f/spriteFramerate);
		spriteCurrFrame++;

		if(leadIn)
		{
			// Lead-in frames play once; afterwards the loop skips them.
			if(leadInFrames == spriteCurrFrame)
			{
				leadIn = false;
			}
			spriteCurrFrame = (spriteCurrFrame) % spriteTotalFrames;
		}else{
			// Example: 8 frames, 2 lead-in, after frame 7 comes (8 - 2) % 6 + 2 = 2.
			spriteCurrFrame = ( (spriteCurrFrame - leadInFrames) % (spriteTotalFrames - leadInFrames)) + leadInFrames;
		}
		StartCoroutine ("spriteAnimationRoutine");
	}

	private void setSpriteAnimator()
	{
		// Each frame covers 1/x by 1/y of the sheet in UV.
		float pixWidth = 1.0f/spriteTileing.x;
		float pixHeight = 1.0f/spriteTileing.y;
		spriteTotalFrames = (int)(spriteTileing.x*spriteTileing.y);
		spriteVectorIndex = new Vector2[spriteTotalFrames];
		
		int index = 0;
		float xPosition = 0.0f;
		float yPosition = 1.0f;
		
		for(;index < spriteTotalFrames; index++)
		{
			// A new row starts every spriteTileing.x frames; rows go top to bottom from y = 1.
			if(index % spriteTileing.x == 0)
			{
				yPosition -=  pixHeight;
				xPosition = 0.0f;
			}
			spriteVectorIndex[index] = new Vector2(xPosition, yPosition);
			xPosition += pixWidth;
		}
		quad.renderer.material.SetTextureScale("_MainTex", new Vector2 (pixWidth, pixHeight));
		quad.renderer.material.SetTextureOffset("_MainTex", spriteVectorIndex [spriteCurrFrame]);
		if (autoPlaySprite) 
		{
			playSprite();
		}

		// Runs after autoPlay, but the coroutine's first wait leaves time before leadIn is read.
		setLeadin ();
	}

	private void setLeadin()
	{
		if(leadInFrames > 0)
		{
			leadIn = true;
			if(leadInFrames >= spriteTotalFrames)
			{
				// At least one frame must remain for the loop, or the modulo divides by zero.
				leadInFrames = spriteTotalFrames - 1;
			}
		}
	}

	IEnumerator playOnceCoRoutine()
	{
		// One full pass over all frames, lead-in included, then back to frame 0.
		yield return new WaitForSeconds(spriteTotalFrames * (1.0f/spriteFramerate) );
		resetSprite();
	}

	public void playOnlyFrame(int frame)
	{
		// Frame numbers are 1-based and clamped, so 0 or less shows the first frame.
		spriteCurrFrame = Mathf.Clamp(frame, 1, spriteTotalFrames) - 1;
		quad.renderer.material.SetTextureOffset("_MainTex", spriteVectorIndex[spriteCurrFrame]);
	}
	
	public void playSpriteFrom(int frame)
	{
		spriteCurrFrame = Mathf.Clamp(frame, 1, spriteTotalFrames) - 1;
		playSprite ();
	}

	public void playOnce()
	{
		if (spriteIsPlaying) 
		{
			// resetSprite clears spriteIsPlaying, so the nested call does not recurse again.
			StopCoroutine("playOnceCoRoutine");
			resetSprite();
			playOnce();
		}
		resetSprite ();
		playSprite ();
		StartCoroutine("playOnceCoRoutine");
	}

	public void playSprite()
	{
		if(!spriteIsPlaying)
		{
			StartCoroutine ("spriteAnimationRoutine");
		}
		else
		{
			// Restarting stops the running loop so two never run at once.
			stopSprite();
			StartCoroutine ("spriteAnimationRoutine");
		}

		spriteIsPlaying = true;
	}


	public void resetSprite()
	{
		
		StopCoroutine ("spriteAnimationRoutine");
		StopCoroutine ("playOnceCoRoutine");
		spriteIsPlaying = false;
		
		spriteCurrFrame = 0;
		quad.renderer.material.SetTextureOffset("_MainTex", spriteVectorIndex [spriteCurrFrame]);
		
		setLeadin ();
	}

	public void stopSprite()
	{
		StopCoroutine ("spriteAnimationRoutine");
		StopCoroutine ("playOnceCoRoutine");
		spriteIsPlaying = false;
	}
}
