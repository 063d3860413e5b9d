using UnityEngine;

public class SpriteColorShared : MonoBehaviour {

	public Color theColor = Color.white;
	
	// Use this for initialization
	void Start () {
		// Writing to sharedMaterial changes the tint of every renderer using that material, not
		// just this one.
		renderer.sharedMaterial.SetColor("_Tint", theColor);
	}
	
}
