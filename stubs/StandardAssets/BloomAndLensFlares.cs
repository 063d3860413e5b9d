// Stand-in for the engine's standard-asset BloomAndLensFlares image effect (a plain replacement, see README).
using UnityEngine;

// Keeps the bloom threshold a script sets; it draws nothing.
[RequireComponent(typeof(Camera))]
public class BloomAndLensFlares : MonoBehaviour {
	public float bloomThreshhold = 0.5f;
}
