/*
 * In both edit and play mode, sets the shared material's render queue to RenderQueDelta on Awake.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetRenderQue : MonoBehaviour {

    public int RenderQueDelta;

    void Awake()
    {
        gameObject.renderer.sharedMaterial.renderQueue = RenderQueDelta;
    }
}
