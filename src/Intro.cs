/*
 * Runs the startup sequence as one coroutine. It picks the language from the system setting, loads
 * the save and plays the logo fades and sound on fixed delays. It then either goes straight on or
 * opens language selection for cursor or gamepad. ChangeLanguage takes a direction and steps
 * through the seven languages, swapping the font whenever index 4 is entered or left.
 */
using UnityEngine;
using System.Collections;

public class Intro : MonoBehaviour {

	public tk2dAnimatedSprite selnoviaLogo,selnoviaGamesLogo;
	public AlphaFade unityLogo;
	public TextMesh langText;
	public GameObject languageSelection;
	public GameObject cursorObject;
	private int currLang;
	private string[] languages = new string[] {"English","Espa$ol","Français","Português(BR)","ру́сский","Dansk","Deutsch"};
	private Font selnoviaFont,freeSansFont;

	// Use this for initialization
	void Start () {
		Screen.showCursor = false;
		StartCoroutine("RunIt");
	}

	IEnumerator RunIt(){
		// The default font is captured before CheckLanguage may swap langText to freeSansFont, so
		// ChangeLanguage can restore it later.
		selnoviaFont = langText.font;
		// Loaded before CheckLanguage, which assigns it when the system language maps to index 4.
		freeSansFont = (Font)Resources.Load("FreeSans",typeof(Font));
		CheckLanguage();
		yield return new WaitForSeconds(0.5f);
		GameInfo.Instance.LoadGame();
		yield return new WaitForSeconds(3f);
		unityLogo.FadeFromCurrent(-0.04f);
		yield return new WaitForSeconds(1.5f);
		audio.Play();
		yield return new WaitForSeconds(0.2f);
		selnoviaLogo.Play();
		yield return new WaitForSeconds(1f);
		selnoviaGamesLogo.Play();
		yield return new WaitForSeconds(2f);
		selnoviaLogo.SendMessage("FadeFromCurrent", -0.04f);
		selnoviaGamesLogo.SendMessage("FadeFromCurrent", -0.04f);
		yield return new WaitForSeconds(1f);
		// When the first cutscene slot is marked watched, language selection is skipped entirely.
		if (GameInfo.Instance.CutsceneProgress[0]==1){
			Finish();
		}else{
			selnoviaLogo.gameObject.SetActive(false);
			selnoviaGamesLogo.gameObject.SetActive(false);
			languageSelection.SetActive(true);
			// With a gamepad, the selector receives ChangeNow after a 0.6 s pause; without one,
			// the cursor is shown instead. Both paths enable clicking only at the very end.
			if (GameInfo.Instance.GamePad){
				yield return new WaitForSeconds(0.6f);
				languageSelection.SendMessage("ChangeNow");
				GameInfo.Instance.CanClick = true;
			}else{
				cursorObject.SetActive(true);
				GameInfo.Instance.CanClick = true;
			}
		}
	}

	void Finish(){
		// Scene 3 is loaded with LevelToLoad set to 2. When online scores are on, the download
		// queue is first reordered for the world the menu will rotate to.
		GameInfo.Instance.RotateToWorld = GameInfo.Instance.GetWorldDomainProgression();
		GameInfo.Instance.LevelToLoad = 2;
		if (GameInfo.Instance.OnlineScores()){
			GameInfo.Instance.highScoreInterface.ReorderDownloadQue(GameInfo.Instance.RotateToWorld,false);
		}
		Application.LoadLevel(3);
	}

	void ChangeLanguage(int dir){
		// Leaving index 4 restores the default font, material and size 70 before the index moves,
		// so only index 4 ever shows freeSansFont.
		if (currLang==4){
			langText.font = selnoviaFont;
			langText.renderer.material = selnoviaFont.material;
			langText.fontSize = 70;
		}
		currLang += dir;
		// Wraps within 0 to 6: from 6 a step of +1 gives 0, and from 0 a step of -1 gives 6.
		if (currLang > 6){
			currLang = 0;
		}else if (currLang < 0){
			currLang = 6; 
		}
		if (currLang == 4){
			langText.font = freeSansFont;
			langText.renderer.material = freeSansFont.material;
			langText.fontSize = 50;
		}
		GameInfo.Instance.GameLanguage = currLang;
		langText.text = languages[currLang];
	}

	void CheckLanguage(){
		// The enum name of the system language is matched as a string, and any language not listed
		// falls back to index 0. The result is stored in GameInfo as well as shown.
		switch (Application.systemLanguage.ToString()){
			case "English":
				currLang = 0;
				break;
			case "Spanish":
				currLang = 1;
				break;
			case "French":
				currLang = 2;
				break;
			case "Portuguese":
				currLang = 3;
				break;
			case "Russian":
				currLang = 4;
				break;
			case "Danish":
				currLang = 5;
				break;
			case "German":
				currLang = 6;
				break;
			default:
				currLang = 0;
				break;
		}
		GameInfo.Instance.GameLanguage = currLang;
		//Now lets set the game to that language
		if (currLang == 4){
			langText.font = freeSansFont;
			langText.renderer.material = freeSansFont.material;
			langText.fontSize = 50;
		}
		langText.text = languages[currLang];
	}
}
