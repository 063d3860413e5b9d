using UnityEngine;

/// <summary>
/// Receives the menu's fade-out messages for a button or a menu panel: MakeButtonsFade fades the
/// AlphaFade sprites under this object, MakeTextFade its TextFade texts, and once the fade has run
/// the object is switched off (StartMenu switches the buttons back on when the menu returns).
/// </summary>
public class MenuFade : MonoBehaviour
{
	public float fadeStep = -0.08f;
	public float hideTime = 0.5f;

	void MakeButtonsFade()
	{
		foreach (AlphaFade sprite in GetComponentsInChildren<AlphaFade>())
		{
			sprite.FadeFromCurrent(fadeStep);
		}
		Invoke("HideObject", hideTime);
	}

	void MakeTextFade()
	{
		foreach (TextFade text in GetComponentsInChildren<TextFade>())
		{
			text.FadeTheText(fadeStep);
		}
		Invoke("HideObject", hideTime);
	}

	void HideObject()
	{
		gameObject.SetActive(false);
	}
}
