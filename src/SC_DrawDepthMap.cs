/*
 * Before each render of its camera, copies that camera's settings to a helper camera. The helper
 * then renders every layer with the "Custom/SCDrawDepth" replacement shader into depthTex.
 * depthTex has a 24-bit depth buffer and is sized to the screen once, at Start.
 */
using UnityEngine;

public class SC_DrawDepthMap : MonoBehaviour {

    bool created = false;
    public RenderTexture depthTex;
    GameObject tempCam;

    void Start()
    {
        tempCam = new GameObject();
        tempCam.AddComponent<Camera>();
        depthTex = new RenderTexture(Screen.width, Screen.height, 24);
    }

    void OnPreRender()
    {
        // From the second frame on, the texture's GPU memory is released before the next render.
        if (created)
            depthTex.Release();
        created = true;

        tempCam.camera.CopyFrom(camera);
        tempCam.hideFlags = HideFlags.HideAndDontSave;
        tempCam.camera.targetTexture = depthTex;
        tempCam.camera.cullingMask = -1;
        tempCam.camera.SetReplacementShader(Shader.Find("Custom/SCDrawDepth"), string.Empty);
        tempCam.camera.Render();
    }

    void OnDestroy()
    { DestroyImmediate(tempCam); Destroy(depthTex); }
}
