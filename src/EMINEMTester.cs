using UnityEngine;

public class EMINEMTester : MonoBehaviour
{
	tk2dSprite blackFade_;
	float timer_;

	void Awake ()
	{
		blackFade_ = GameObject.Find("BlackFade").GetComponent<tk2dSprite>();
	}
	/// <summary>
	/// Logs at most once per 2 s when the transparent placeholder is visible to the main camera
	/// while the screen is not faded.
	/// </summary>
	void OnWillRenderObject () 
	{
		if(renderer.material.mainTexture.name == "Transparent_Frame_01")//If the transparent texture is rendered
		{
			if(Camera.current.name == "Cameras")//Ignore reflections or invisible triggers
			{
				if(Time.time - timer_ > 2)
				{
					if(blackFade_.color.a <= 0 && !GameInfo.Instance.JustDied)//If the blackFade is off
					{
						timer_ = Time.time;
						Debug.LogError("EMINEM Error - Parent name: " + transform.parent.name + "  -  World " + GameInfo.Instance.WorldSelected + "  Level " + GameInfo.Instance.LevelSelected);
					}
				}
			}
		}
	}
}
