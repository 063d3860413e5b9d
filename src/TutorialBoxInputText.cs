/*
 * Replaces the attached TextMesh's text with an input label once, in Awake. Without a gamepad,
 * buttonNum -1 shows platformSpecific[0]; any other value swaps a "SPACE" label for the language's
 * swapValueSpace entry when that entry is not empty. With a gamepad, -1 shows platformSpecific[1].
 * A platformSpecific[1] of "LeftStick", or buttonNum 0, shows the localized stick name, and other
 * values index GameInfo.GamePadInput.
 */
using UnityEngine;

public class TutorialBoxInputText : MonoBehaviour {
	
	private TextMesh textM;
	public  int buttonNum = -1;
	public  string[] platformSpecific = new string[2]{"PC", "PS"};
	public  string[] swapValueSpace = new string[7];
	private string[] jumpInputNames = new string[7]
	{"Left Stick",
	"Joystick Izquierdo",
	"Joystick Gauche",
	"Controle Esquerdo",
	"Левый Джойстик",
	"Venstre Pind",
	"Linker Stick"
	};

	void Awake() {
		textM = gameObject.GetComponent<TextMesh>();
		
		if (!GameInfo.Instance.GamePad) {
			if (buttonNum == -1) {
				textM.text = platformSpecific[0];
			} else if (textM.text == "SPACE") {
				int langNum = GameInfo.Instance.GameLanguage;
				if (swapValueSpace[langNum] != string.Empty) {
					textM.text = swapValueSpace[langNum];
					// Language 4 switches to the FreeSans font and its material and scales the
					// size by 0.7, as the gamepad branches below also do.
					if (langNum == 4) {
						Font rusFont = (Font)Resources.Load("FreeSans", typeof(Font));
						textM.font = rusFont;
						textM.renderer.material = rusFont.material;
						textM.fontSize = Mathf.RoundToInt(textM.fontSize * 0.7f);
					}
				}
			}
			return;
		}
		if (buttonNum == -1) {
			if (platformSpecific[1] == "LeftStick") {
				if (GameInfo.Instance.GameLanguage == 4) {
					Font rusFont = (Font)Resources.Load("FreeSans", typeof(Font));
					textM.font = rusFont;
					textM.renderer.material = rusFont.material;
					textM.fontSize = Mathf.RoundToInt(textM.fontSize * 0.7f);
				}
				textM.text = jumpInputNames[GameInfo.Instance.GameLanguage];
			} else {
				textM.text = platformSpecific[1];
			}
		} else if (buttonNum == 0) {
			if (GameInfo.Instance.GameLanguage == 4) {
				Font rusFont = (Font)Resources.Load("FreeSans", typeof(Font));
				textM.font = rusFont;
				textM.renderer.material = rusFont.material;
				textM.fontSize = Mathf.RoundToInt(textM.fontSize * 0.7f);
			}
			textM.text = jumpInputNames[GameInfo.Instance.GameLanguage];
		} else {
			textM.text = GameInfo.Instance.GamePadInput[buttonNum];
		}
	}
}
