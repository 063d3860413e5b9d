// Stand-in for the engine's standard-asset ImageEffectBase script (a plain replacement, see README).
using UnityEngine;

// Base of camera image effects: a material made from the shader on first use, destroyed on disable.
[RequireComponent(typeof(Camera))]
public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	Material effectMaterial;

	protected Material material {
		get {
			if (effectMaterial == null) {
				effectMaterial = new Material(shader);
				effectMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return effectMaterial;
		}
	}

	protected virtual void OnDisable() {
		if (effectMaterial != null) DestroyImmediate(effectMaterial);
	}
}
