/*
 * Sets a tk2d sprite to buttonName, an underscore and the language's English name whenever it is
 * enabled under a language different from the last one used.
 */
using UnityEngine;

public class TranslationSprite : MonoBehaviour {

	private int currLang;

	public string buttonName = "Play_Button_Idle";

	private tk2dSprite theSprite;
	// Use this for initialization
	void Awake () {
		theSprite = gameObject.GetComponent<tk2dSprite>();
	}
	
	void OnEnable () {
		// currLang starts at 0, so under language 0 the sprite set in the scene is kept.
		if( currLang != GameInfo.Instance.GameLanguage ){
			currLang = GameInfo.Instance.GameLanguage;
      		ChangeSprite();
      	}
	}
	
	void ChangeSprite() {
   	 	theSprite.SetSprite( buttonName + "_" + GameInfo.Instance.GameLanguageEnglishString( currLang ) );
	}

}
