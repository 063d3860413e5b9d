/*
 * Distorts the full camera image by blitting it through a "Custom/HeatDistortionFullScreen"
 * material that samples two displacement textures. Start records the camera's starting
 * orthographic size, builds the material and writes its distortion parameters. Each rendered
 * frame, OnRenderImage rescales both textures when the zoom or texScaling has changed. It then
 * shifts them by the screen position of the world origin before blitting, so the pattern follows
 * that point rather than the screen.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Image Effects/Custom/HeadDistortion")]
public class HD_FullScreen_EffectScript : MonoBehaviour
{
    [Range(-1f, 1f)]
    public float varianceFirst = 1.0f;
    [Range(-1f, 1f)]
    public float varianceSecond = 0.5f;
    public bool testing = true;
    [Range(0.0f, 0.5f)]
    public float distortionAmount = 0.060f;
    [Range(-5.0f, 5.0f)]
    public float speed = 1.0f;
    [Range(0.1f, 10.0f)]
    public float texScaling = 1.0f;

    private Material mat;
    
    public Texture2D displacementMapFirst;
    public Texture2D displacementMapSecond;
    
    float startScale;
    float currentScale;
    Vector3 camScreenPoint;
    Vector3 offset;
    float camScale;
    float oldTexScale;
    Vector4 shaderParams;

    // Creates a private material used to the effect
    void Start() 
    {
      startScale = camera.orthographicSize;
      // -1 makes the first frame's comparison differ from the camera's size, so camScale is
      // computed before it is used.
      currentScale = -1;
      oldTexScale = texScaling;
      offset = Vector2.zero;
      prepareMaterial();
    }

    void OnRenderImage (RenderTexture src, RenderTexture dest) {
      camScreenPoint = camera.WorldToScreenPoint(Vector3.zero);
      if(currentScale != camera.orthographicSize || texScaling != oldTexScale)
      {
        oldTexScale = texScaling;
        currentScale = camera.orthographicSize;
        // Zooming out scales the tiling: start size 5, current size 10 and texScaling 1 give
        // camScale 2, so each texture repeats twice across the screen.
        camScale = currentScale/startScale * texScaling;
        mat.SetTextureScale("_dudv", new Vector2(camScale,camScale));
        mat.SetTextureScale("_dudv2", new Vector2(camScale,camScale));
      }
      // The origin's screen x as a fraction of screen width, times camScale and negated: x 400 on
      // an 800-wide screen with camScale 2 gives -1.
      offset.x = - (camScreenPoint.x * camScale/Screen.width);
      offset.y = (camScreenPoint.y * (camScale - (camScale -1 * texScaling) * 0.58f))/Screen.height;

      mat.SetTextureOffset("_dudv", new Vector2(offset.x, offset.y));
      mat.SetTextureOffset("_dudv2", new Vector2(offset.x, offset.y));

      Graphics.Blit (src, dest, mat);
    }

    IEnumerator updateRoutine()
    {
      updateMaterial ();
      yield return new WaitForEndOfFrame();
      StartCoroutine ("updateRoutine");
    }
    
    void prepareMaterial()
    {
      mat = new Material (Shader.Find ("Custom/HeatDistortionFullScreen"));
      mat.SetTexture ("_dudv", displacementMapFirst);
      mat.SetTexture ("_dudv2", displacementMapSecond);
      updateMaterial();
    }

    void updateMaterial()
    {
      shaderParams.x = distortionAmount;
      // Speed and texScaling multiply into both variance channels, so a negative speed flips both
      // channels' signs.
      shaderParams.y = varianceFirst*speed * texScaling;
      shaderParams.z = varianceSecond*speed * texScaling;
      mat.SetVector("_shaderParams", shaderParams);
    }
    
    // The material made at Start goes with the effect.
    void OnDestroy()
    {
      Destroy (mat);
    }

    float wrapRange0max(float value , float max)
    {
      // C# % keeps the sign of value, so -0.3 % 1 stays -0.3 rather than becoming 0.7.
      return value % max;
    }
}
