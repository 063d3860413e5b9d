using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity can save these fields inside the owning object.
/// </summary>
[Serializable]
public class tk2dFontChar
{
    public Vector3 p0, p1, uv0, uv1; // charInfo start and end uv, start and end points
    public bool flipped = false;
    public Vector2[] gradientUv;
    public float advance = 0;      // advance of caracter

    public int channel = 0;
}
