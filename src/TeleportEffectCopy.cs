/*
 * Plays a scanline teleport effect on a tk2d animated sprite by switching renderer shaders and
 * spawning particle prefabs. The pre step freezes a detached copy of the body at its current pose
 * and frame, then scans it downward. The post step scans the current body upward. The kill step
 * scans it downward and pauses its sprite. Both post and kill start a coroutine that, after twice
 * the scanline duration, hides the copy and puts the standard shader back.
 */
using UnityEngine;
using System.Collections;


public class TeleportEffectCopy : MonoBehaviour
{

    public GameObject teleportEffectPre;
    public GameObject teleportEffectPost;
    /// <summary>
    /// Indexed by the Effect values: slot 0 holds the pre prefab and slot 1 the post prefab; an
    /// empty slot skips the particle drop.
    /// </summary>
    private GameObject[] particleSystems;
    [SerializeField]
    private Renderer _renderer_AaruCurrent;
    [SerializeField]
    private Renderer _renderer_AaruForeverAlone;

    public Transform AaruBody;
    public Transform forEverAlone;
    [SerializeField]
    private Shader ScanlineShader;
    public Shader StandardShader;
    private tk2dAnimatedSprite aaruForeverAloneSprite;
    private tk2dAnimatedSprite aaruAnimSprite;


    public float _ScanlineWidth = 5.0f;
    public float _ScanlineDuration = 1.0f;
    public Color _ScanlineColour;

    /// <summary>
    /// Cast to float and written to the shader's _ScanLineDirection, so up sends 1 and down sends
    /// -1.
    /// </summary>
    enum ScanLineDirection
    {
        Up = 1,
        Down = -1
    }

    enum Effect
    {
        Pre = 0,
        Post = 1
    }
    // Use this for initialization
    void Start()
    {
        // Works on the shared material, so every renderer using that material also gets the
        // standard shader and these scanline parameters.
        _renderer_AaruCurrent.sharedMaterial.shader = StandardShader;
        if(forEverAlone != null)
            aaruForeverAloneSprite = forEverAlone.GetComponent<tk2dAnimatedSprite>();
        aaruAnimSprite = AaruBody.GetComponent<tk2dAnimatedSprite>();
        if (_renderer_AaruForeverAlone != null)
            _renderer_AaruForeverAlone.enabled = false;
        particleSystems = new GameObject[2] { teleportEffectPre, teleportEffectPost };
        _renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineWidth", _ScanlineWidth);
        _renderer_AaruCurrent.sharedMaterial.SetColor("_ScanLineColour", _ScanlineColour);
        _renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineDuration", _ScanlineDuration);
        
    }

    private void DoTeleportEffectPreCopy()
    {
        _renderer_AaruForeverAlone.enabled = true;
        // Copies position, rotation, sprite frame and scale, then pauses the copy so it stays
        // frozen on that frame.
        forEverAlone.position = AaruBody.position;
        forEverAlone.rotation = AaruBody.rotation;
        aaruForeverAloneSprite.SetSprite(aaruAnimSprite.spriteId);
        aaruForeverAloneSprite.Pause();
        aaruForeverAloneSprite.scale = aaruAnimSprite.scale;
        // Unparenting leaves the copy in place in the world while the body moves away.
        forEverAlone.parent = null;
        if (particleSystems[(int)Effect.Pre])
        {
            DropParticleSystem(Effect.Pre);
        }
        // Accessing material gives this renderer its own material instance, so the following
        // sharedMaterial writes also land on that instance rather than the shared asset.
        _renderer_AaruForeverAlone.material.shader = ScanlineShader;
        // Records the current level time as the effect's start value for the shader.
        _renderer_AaruForeverAlone.material.SetFloat("_ResetTime", Time.timeSinceLevelLoad);
        _renderer_AaruForeverAlone.material.SetFloat("_ScanLineDirection", (float)ScanLineDirection.Down);
        _renderer_AaruForeverAlone.sharedMaterial.SetFloat("_ScanLineDuration", _ScanlineDuration);
        _renderer_AaruForeverAlone.sharedMaterial.SetFloat("_ScanLineWidth", _ScanlineWidth);
        _renderer_AaruForeverAlone.sharedMaterial.SetColor("_ScanLineColour", _ScanlineColour);
    }

    private void DoTeleportEffectPostCopy()
    {
        if (particleSystems[(int)Effect.Post])
        {
            DropParticleSystem(Effect.Post);
        }
        // Unlike the pre step, this changes the shared material, so the switch is visible on every
        // renderer that shares it until resetShader or OnDestroy restores it.
        _renderer_AaruCurrent.sharedMaterial.shader = ScanlineShader;
        _renderer_AaruCurrent.sharedMaterial.SetFloat("_ResetTime", Time.timeSinceLevelLoad);
        _renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineDirection", (float)ScanLineDirection.Up);
        _renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineDuration", _ScanlineDuration);
        _renderer_AaruCurrent.sharedMaterial.SetFloat("_ScanLineWidth", _ScanlineWidth);
        _renderer_AaruCurrent.sharedMaterial.SetColor("_ScanLineColour", _ScanlineColour);
        StartCoroutine("afterTeleportEffect");
    }

    public IEnumerator afterTeleportEffect()
    {
        // With the default duration of 1.0 the wait is 2 seconds, which leaves time for the
        // scanline to pass.
        yield return new WaitForSeconds(_ScanlineDuration * 2);
        if (_renderer_AaruForeverAlone != null)
            _renderer_AaruForeverAlone.enabled = false;
        // Only the current body's shader is restored; the copy is hidden instead.
        resetShader(_renderer_AaruCurrent);
    }

    private void resetShader(Renderer rend)
    {
        rend.sharedMaterial.shader = StandardShader;
    }

    private void DoKillEffectCopy()
    {
        if (particleSystems[(int)Effect.Post])
        {
            DropParticleSystem(Effect.Post);
        }
        // Uses a per-renderer material instance, which from now on is also what sharedMaterial
        // returns, so the later reset hits the same instance.
        _renderer_AaruCurrent.material.shader = ScanlineShader;
        _renderer_AaruCurrent.material.SetFloat("_ResetTime", Time.timeSinceLevelLoad);
        _renderer_AaruCurrent.material.SetFloat("_ScanLineDirection", (float)ScanLineDirection.Down);
        _renderer_AaruCurrent.material.SetFloat("_ScanLineDuration", _ScanlineDuration);
        _renderer_AaruCurrent.material.SetFloat("_ScanLineWidth", _ScanlineWidth);
        _renderer_AaruCurrent.material.SetColor("_ScanLineColour", _ScanlineColour);
        // Pauses the sprite on this GameObject, which is not necessarily the AaruBody sprite read
        // in Start.
        gameObject.GetComponent<tk2dAnimatedSprite>().Pause();
        StartCoroutine("afterTeleportEffect");
    }

    void OnDestroy()
    {
        // Shared material changes outlive this object, so the standard shader is put back when it
        // is destroyed.
        _renderer_AaruCurrent.sharedMaterial.shader = StandardShader;
    }

    void DropParticleSystem(Effect index)
    {
        GameObject instParticleSystem = (GameObject)Instantiate(particleSystems[(int)index]);
        if (index == Effect.Post)
        {
            // The post particles follow this object, while the pre particles stay where they were
            // spawned in the world.
            instParticleSystem.transform.parent = transform;
        }
        instParticleSystem.transform.position = transform.position;
        instParticleSystem.particleSystem.Play();
        // Each spawned copy removes itself after its particle system's duration.
        Destroy(instParticleSystem, instParticleSystem.particleSystem.duration);
    }

    void OnDisable()
    {
        // Disabling cancels a pending afterTeleportEffect, so neither the copy's hiding nor the
        // shader reset runs.
        StopAllCoroutines();
    }
}
