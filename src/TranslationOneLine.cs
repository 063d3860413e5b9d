/*
 * Shows one line of text in the current game language. Language holds each language's text,
 * position offset and font size. Each time TranslationOneLine is enabled, it picks the entry for
 * GameInfo's language, uses FreeSans for Russian, sets the size, moves the object by the offset
 * and sets the text.
 */
using UnityEngine;

[System.Serializable]
public class Language{
	public string theText;
	public Vector3 positionOffset;
	public int theFontSize;
}

public class TranslationOneLine : MonoBehaviour {

	public Language English;
	public Language French;
	public Language German;
	public Language Portuguese;
	public Language Russian;
	public Language Spanish;
	public Language Danish;

	private TextMesh textM;
	private Language currLanguage;
	private Vector3 startPos;
	private int fontSize;
	private Font selnoviaFont;
	private Font freeSansFont;
	public bool doTryChangePos = true;
	
	private bool isRussian;
	
	// Use this for initialization
	void Awake () {
		startPos = gameObject.transform.position;
		textM = gameObject.GetComponent<TextMesh>();
		fontSize = textM.fontSize;
		
		selnoviaFont = textM.font;
		freeSansFont = (Font) Resources.Load("FreeSans", typeof (Font));
	
	}
	
	void OnEnable () {
	
		isRussian = GameInfo.Instance.GameLanguage == 4;
	
		// In level 2 the position stored in Awake is kept; elsewhere the current position is read
		// again.
		if( Application.loadedLevel != 2 ){
			startPos = gameObject.transform.position;
			// Takes off the offset put on at the last enable, so it is not added twice.
			if( doTryChangePos && currLanguage != null ){
				startPos -= currLanguage.positionOffset;
			}
		}

		// Number 4 here must match the isRussian check above, which drives the font and size
		// choices below.
		switch( GameInfo.Instance.GameLanguage ){
		
		//switch between languages in game/////
		
		case 0: 
			currLanguage = English;
			break;
		case 1: 
			currLanguage = Spanish;
			break;
		case 2: 
			currLanguage = French;
			break;
		case 3: 
			currLanguage = Portuguese;
			break;
		case 4: 
			currLanguage = Russian;
			break;
		case 5: 
			currLanguage = Danish;
			break;
		case 6: 
			currLanguage = German;
			break;
		default: 
			currLanguage = English;
			break;
		}
		
		if( isRussian ){
			textM.font = freeSansFont;
			textM.renderer.material = freeSansFont.material;
		}else{
			if( textM.font != selnoviaFont ){		
				textM.font = selnoviaFont;
				textM.renderer.material = selnoviaFont.material;
			}
		}
		// A theFontSize of 0 means no override: Russian then uses 70% of the original size, so 50
		// becomes 35, and other languages get the original size back.
		if( currLanguage.theFontSize != 0 ){
			textM.fontSize = currLanguage.theFontSize;
		}else{
			
			if( isRussian ){
				textM.fontSize = Mathf.RoundToInt( fontSize * 0.7f ); 
			}else{
				if(  textM.fontSize != fontSize ){
					textM.fontSize = fontSize;
				}
			}
		}

		if( doTryChangePos ){
			// The object is moved only when there is an offset or its position differs from
			// startPos.
			if( currLanguage.positionOffset != Vector3.zero || startPos != gameObject.transform.position ){
				gameObject.transform.position = new Vector3( startPos.x + currLanguage.positionOffset.x, startPos.y + currLanguage.positionOffset.y, startPos.z + currLanguage.positionOffset.z);
			}
		}
		
		textM.text = currLanguage.theText;
	}
}
