/*
 * Plays a cutscene's voice audio with timed subtitles. Awake parses numbered lines from a text
 * asset for the current language. StartSubtitles starts the audio and two self-restarting
 * coroutines: SubtitleWait advances the lines on the subtitlesStartTime schedule through
 * ChangeText and FadeText, and SyncSound pulls the audio back when it runs ahead of the clock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Subtitles : MonoBehaviour {

    public TextMesh textTop;

    private List<string> theText = new List<string>();
    private string result;
    private int textNum = -1;
    private float alphaStep = 0.03f;
    private float alphaValue;
    private TextAsset textAsset;
    private int topOrBot = -1;
    private int fontSize = 70;
    public int cutsceneNumber;
    private string fileName;
    private int gameLanguage;

	public float[] subtitlesStartTime;
	private int currSub = -1;
	private float audioStartTime;

    // Use this for initialization
    void Awake()
    {
    	gameLanguage = GameInfo.Instance.GameLanguage;

    	if( gameLanguage == 4){ //ru
    		Font theFont = (Font)Resources.Load("FreeSerif", typeof (Font));
    		textTop.font = theFont;
    		textTop.renderer.material = theFont.material;
    		textTop.fontSize = 60;
    	}

        fileName = "CutsceneText/subtitles_"+cutsceneNumber.ToString()+"_"+GameInfo.Instance.GameLanguageEnglishString(-1).ToLower();
        textAsset = (TextAsset) Resources.Load(fileName, typeof(TextAsset));

        int lineNumber = 1;
        while (true)
        {
            // Each line sits between a +N and a -N marker, and the loop stops at the first N that
            // has no +N.
            int posTop = textAsset.text.IndexOf("+" + lineNumber.ToString());
            int posBot = textAsset.text.IndexOf("-" + lineNumber.ToString());
            if (posTop != -1)
            {
            	if( lineNumber >= 10){ // shift over a bit if its 2 digits
            		posTop++;
            	}
                // The text starts three characters after +N and ends one before -N: for "+1
                // Hello\n-1", posTop 0 and posBot 9 give Substring(3, 5), which is "Hello". A
                // two-digit marker moves the start one further.
                theText.Add(textAsset.text.Substring(posTop + 3, posBot - posTop - 4));
                lineNumber++;
            }
            else
            {
                break;
            }
        }
        fontSize = textTop.fontSize;
    }

    public void ChangeText()
    {
        textNum++;
        // The text fades out first at 0.06 per tick, and FadeText swaps in the new text once alpha
        // reaches zero.
        alphaStep = -0.06f;
        StartCoroutine("FadeText");
    }

    IEnumerator FadeText()
    {
        alphaValue += alphaStep;

        if (textTop == null)
        {
            yield break;
        }

        textTop.color = new Color(0.65f, 0.65f, 0.65f, alphaValue);

        if (alphaValue > 1.0f)
        {
            alphaValue = 1.0f;
            StopCoroutine("FadeText");
            yield break;
        }
        if (alphaValue <= 0.0f)
        {
            yield return new WaitForSeconds(0.1f);
            textTop.text = theText[textNum];
            alphaStep = 0.05f;

            if( gameLanguage != 4 ){ //ru
	            if (textTop.fontSize != fontSize)
	            {
	                textTop.fontSize = fontSize;
	            }

	            // Shrinks the font by 2 until the rendered line is at most 34 units wide.
	            while (textTop.renderer.bounds.size.x > 34)
	            {
	                textTop.fontSize -= 2;
	            }
			}
        }
        yield return new WaitForSeconds(0.03f);
        StartCoroutine("FadeText"); 
    }


    public void StartSubtitles()
    {
    	if( subtitlesStartTime != null ){
	        audio.Play();
	        audioStartTime = Time.time;
	        textTop.GetComponentInChildren<AlphaFade>().FadeFromCurrent(0.05f);
	        StartCoroutine("SubtitleWait");
	        StartCoroutine("SyncSound");
	    }
    }

    IEnumerator SubtitleWait()
    {

        currSub++;

        // Each wait starts after the previous change, so the entries are gaps: {1, 3} shows line
        // one at 1 s and line two at 4 s.
        yield return new WaitForSeconds(subtitlesStartTime[currSub]);

        if (textTop != null)
        {
            ChangeText();
            if (currSub < subtitlesStartTime.Length-1)
            {
                StartCoroutine("SubtitleWait");
            }
            else
            {
                StopCoroutine("SyncSound");
                textTop.GetComponentInChildren<AlphaFade>().FadeFromCurrent(-0.05f);
            }
        }
    }

    IEnumerator SyncSound()
    {

        if ( textTop != null )
        {
            // Only audio that is more than 0.5 s ahead is corrected: at 2.0 s elapsed, an
            // audio.time of 2.7 is set back to 2.0.
            if (audio.time - (Time.time - audioStartTime) > 0.5f)
            {
                audio.time = Time.time - audioStartTime;
            }

            yield return new WaitForSeconds(0.2f);
            StartCoroutine("SyncSound");
        }
        else
        {
            StopCoroutine("SubtitleWait");
            yield break;
        }
    }
    
    void OnDisable(){  
	    StopAllCoroutines();
    }
}
