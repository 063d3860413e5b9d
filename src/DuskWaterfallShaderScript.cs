using UnityEngine;

public class DuskWaterfallShaderScript : MonoBehaviour 
{
	[SerializeField] Shader transparentShader;
	[SerializeField] Material materialToAffect;
	
	/// <summary>
	/// The material asset is changed, so every renderer sharing it is affected.
	/// </summary>
	void Awake () 
	{
		// Sets a specific material to the transparent shader.
		if(materialToAffect != null)
			materialToAffect.shader = transparentShader;
	}
}
