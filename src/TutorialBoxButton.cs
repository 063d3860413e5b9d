/*
 * Fills the attached TextMesh with a tutorial prompt each time the object is enabled. actionType
 * picks a builder method, GameInfo.GameLanguage indexes seven-entry text tables, and
 * GameInfo.GamePad chooses between keyboard and gamepad key names. Placeholders {0} and {1} are
 * filled with string.Replace, not string.Format, so other braces pass through unchanged. For
 * language 4 the FreeSans font replaces the current one, the size shrinks, and key names get a
 * trailing comma.
 */
using UnityEngine;

public class TutorialBoxButton : MonoBehaviour {
/// <summary>
/// Each value maps to one builder in OnEnable; Aim produces empty text.
/// </summary>
public enum ActionType { Jump, Movement, Charge, Aim, Teleport, ShootPress, ShootHold };
	
	#region Strings
	/// <summary>
	/// Used when ChargeToAim is not 1; {0} receives the charge key name. Every table is indexed by
	/// language, so each needs seven entries in the same language order.
	/// </summary>
	private string[] chargeTextMovement = new string[7]{
	"Press    -> <color=white>{0}</color>\nto charge in the direction\nof your movement",
	"Pulsa    -> <color=white>{0}</color>\npara cargar en la dirección\nen la que te\nestás moviendo",
	"Appuyez sur -> <color=white>{0}</color>\npour charger pour charger\ndans la direction\nde votre déplacement",
	"Aperte  -> <color=white>{0}</color>\npara dar um impulso\nna direç£o\ndo movimento",
	"Нажмите     -> <color=white>{0}</color>\nчтобы броситься\nв направлении движения",
	"Tryk p~  -> <color=white>{0}</color>\nfor at angribe,\ni den retningen\ndu bev¢ger dig",
	"Drücke die   -> <color=white>{0}</color>\num in Bewegungsrichtung\nvorzustoßen"
	};

	/// <summary>
	/// Used when ChargeToAim is 1, with the same {0} substitution.
	/// </summary>
	private string[] chargeTextAim = new string[7]{
	"Press    -> <color=white>{0}</color>\nto charge in the direction\nof your aim",
	"Pulsa    -> <color=white>{0}</color>\npara cargar en la dirección\na la que estés apuntando",
	"Appuyez sur -> <color=white>{0}</color>\npour charger pour charger\ndans la direction\ndans laquelle\nvous visez",
	"Aperte  -> <color=white>{0}</color>\npara dar um impulso\nna direç£o da mira",
	"Нажмите     -> <color=white>{0}</color>\nчтобы броситься\nв направлении цели",
	"Tryk p~  -> <color=white>{0}</color>\nfor at angribe\nden retning\ndu sigter mod",
	"Drücke die   -> <color=white>{0}</color>\num in\nZielrichtung vorzustoßen"
	};

	/// <summary>
	/// {0} always becomes RT and {1} the right-stick label, whatever the GamePad setting.
	/// </summary>
	private string[] shootTextPress = new string[7]{
	"Press <color=white>{0}</color> to shoot out an orb,\nin the direction of <color=white>{1}</color> aim.",
	"Pulsa <color=white>{0}</color> para disparar a un orbe\nen la dirección en la\nque apunte <color=white>{1}</color>.",
	"Appuyez sur <color=white>{0}</color> pour lancer un orbe\ndans la direction indiquée\npar <color=white>{1}</color>.",
	"Aperte <color=white>{0}</color> para atirar um orbe\nna direç£o da mira <color=white>{1}</color>.",
	"Нажмите <color=white>{0}</color>, чтобы выстрелить\nсферой в направлении\n<color=white>{1}</color> цели.",
	"Tryk p~ <color=white>{0}</color> for at affyre\nen lyskugle mod\nsigtekornet <color=white>{1}</color>.",
	"Drücke <color=white>{0}</color>, um eine Kugel\nin Richtung <color=white>{1}</color> abzufeuern."
	};
	
	private string[] shootTextHold = new string[7]{
	"Hold down <color=white>{0}</color>\nto decrease the force",
	"Pulsa <color=white>{0}</color> hacia abajo para\ndisminuir la fuerza.",
	"Maintenez <color=white>{0}</color> pour diminuer\nla force de projection.",
	"Segure <color=white>{0}</color> para baixo\npara reduzir a força.",
	"Зажмите <color=white>{0}</color>,\nчтобы снизить силу.",
	"Hold <color=white>{0}</color> nede\nfor mindske kraften.",
	"Halte <color=white>{0}</color> gedrückt,\num die Wucht abzumildern."
	};
	
	private string[] teleportText = new string[7]{
	"Press <color=white>{0}</color> to teleport\nto the orb's location.",
	"Pulsa <color=white>{0}</color> para teletransportarte\na la ubicación del orbe.",
	"Appuyez sur <color=white>{0}</color> pour vous téléporter\nlà où se trouve l'orbe.",
	"Aperte <color=white>{0}</color> para teleportar-se\nao local do orbe.",
	"Нажмите <color=white>{0}</color>, чтобы\nтелепортироваться к сфере.",
	"Tryk p~ <color=white>{0}</color> for at teleportere\ntil lyskuglens position.",
	"Drücke <color=white>{0}</color>, um zum Standort\nder Kugel zu teleportieren."
	};
	
	/// <summary>
	/// Keyboard charge key name for each language, used only when GamePad is false.
	/// </summary>
	private string[] chargeButton = new string[7]{
	"SPACE",
	"ESPACIO",
	"ESPACE",
	"ESPAÇO",
	"ПРОБЕЛ",
	"MELLEMRUM",
	"LEERTASTE"
	};
	
	/// <summary>
	/// Same label in every language, kept as a table so it can be indexed like the others.
	/// </summary>
	private string[] leftStick = new string[7]{
	"LS",
	"LS",
	"LS",
	"LS",
	"LS",
	"LS",
	"LS"
	};
	
	private string[] rightStick = new string[7]{
	"RS",
	"RS",
	"RS",
	"RS",
	"RS",
	"RS",
	"RS"
	};
	#endregion
	
	public ActionType actionType;
	private TextMesh textM;
	private int gameLang;

	/// <summary>
	/// Runs on every enable, so the text is rebuilt from the current settings each time.
	/// GameLanguage must lie in 0 to 6 for the table lookups.
	/// </summary>
	void OnEnable() {
		textM = gameObject.GetComponent<TextMesh>();
		gameLang = GameInfo.Instance.GameLanguage;
		
		if (gameLang == 4) {
			Font rusFont = (Font)Resources.Load("FreeSans", typeof(Font));
			textM.font = rusFont;
			textM.renderer.material = rusFont.material;
			// Scales the existing size by 0.7 and rounds, so a size of 30 becomes 21.
			textM.fontSize = Mathf.RoundToInt(textM.fontSize * 0.7f);
		}
		
		// An actionType without a case leaves the text empty.
		string newText = string.Empty;
		switch (actionType) {
		case ActionType.Jump:		newText = Jump();		break;
		case ActionType.Movement:	newText = Movement();	break;
		case ActionType.Charge:		newText = Charge();		break;
		case ActionType.Aim:		newText = Aim();		break;
		case ActionType.Teleport:	newText = TeleportButton();	break;
		case ActionType.ShootPress:	newText = ShootPress();	break;
		case ActionType.ShootHold:	newText = ShootHold();	break;
		}
		
		textM.text = newText;
	}

	/// <summary>
	/// Uses fixed key names rather than a table, so the language index matters only for the comma.
	/// </summary>
	private string Jump() {
		string newText = string.Empty;
		if (GameInfo.Instance.GamePad) 	newText = "LT";
		else							newText = "W";
		if (gameLang == 4)				newText += ",";
		return newText;
	}
	
	private string Movement() {
		string newText = string.Empty;
		if (GameInfo.Instance.GamePad) 	newText = leftStick[gameLang];
		else							newText = "A / D";
		if (gameLang == 4)				newText += ",";
		return newText;
	}

	private string Aim() {
		return string.Empty;
	}
	
	private string Charge() {
		string newText = string.Empty;
		
		if (GameInfo.Instance.ChargeToAim == 1) {
			// The label is the language's charge key or LT, plus a comma for language 4. For
			// language 0 on keyboard, {0} becomes SPACE.
			newText = chargeTextAim[gameLang].Replace("{0}", ((GameInfo.Instance.GamePad == false) ? chargeButton[gameLang] : "LT") + ((gameLang != 4) ? string.Empty : ","));
		} else {
			newText = chargeTextMovement[gameLang].Replace("{0}", ((GameInfo.Instance.GamePad == false) ? chargeButton[gameLang] : "LT") + ((gameLang != 4) ? string.Empty : ","));
		}
		return newText;
	}

	/// <summary>
	/// Replaces {0} first and then {1} on the result. For language 0 this gives "Press
	/// &lt;color=white&gt;RT&lt;/color&gt; to shoot out an orb, in the direction of
	/// &lt;color=white&gt;RS&lt;/color&gt; aim."
	/// </summary>
	private string ShootPress() {
		string newText = string.Empty;
		newText = shootTextPress[gameLang].Replace("{0}", "RT");
		newText = newText.Replace("{1}", rightStick[gameLang]);
		return newText;
	}
	
	private string ShootHold() {
		return shootTextHold[gameLang].Replace("{0}", "RT");
	}
	
	private string TeleportButton() {
		return teleportText[gameLang].Replace("{0}", "RB");
	}
}
