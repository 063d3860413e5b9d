/*
 * Scrolls a background texture downward at a random speed, tiled to fit the object's z scale.
 */
using UnityEngine;

public class WindZoneBGEffect : MonoBehaviour
{
    private const float SIZEY = 9.666f; // bg size

    public float startOffset = 0.0f;
    private float offsetSpeed = 0.5f;

    void Start()
    {
        offsetSpeed = Random.Range(3, 7) * 0.1f;
        // One tile per 9.666 units of z scale; the speed is 0.3 to 0.6 cycles per second.
        renderer.material.mainTextureScale = new Vector2(1.0f, transform.localScale.z / SIZEY);
        renderer.material.mainTextureOffset = new Vector2(1.0f, offsetSpeed);
    }

    void Update()
    {
        renderer.material.mainTextureOffset = new Vector2(0, -1.0f * Mathf.Repeat(Time.time * offsetSpeed, 1.0f));
    }

}
