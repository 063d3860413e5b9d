// Cutscene scenes (27 "Cutscene_Intro", 28-37) and credits (38).
using UnityEngine;

public static partial class Levels
{
	// Scene 26+n plays cutscene n (ExtrasMenu); 28 is a book with narration, the others are animated.
	// Two-part cutscenes go on to their second part (34 to 35, the last one 37 to the credits).
	static void FillExtras()
	{
		Engine.AddLevel(27, "Cutscene_Intro", () => AnimatedCutscene(0, 4));
		Engine.AddLevel(28, "Cutscene_2", BookCutscene);
		for (int n = 3; n <= 11; n++)
		{
			int flag = n, next = n == 8 ? 35 : n == 11 ? 38 : 2;
			Engine.AddLevel(26 + n, "Cutscene_" + n, () => AnimatedCutscene(flag, next));
		}
		Engine.AddLevel(38, "Credits", Credits);
	}

	// The cutscene's animation syncs the narration at its start and ends the scene at its end.
	static void AnimatedCutscene(int flag, int next)
	{
		const float length = 6f;
		CutsceneCommon(length);
		GameObject go = new GameObject("Cutscene");
		AnimationClip clip = new AnimationClip { name = "cutscene_" + flag, length = length };
		clip.events = new[]
		{
			new AnimationEvent { functionName = "PlaySound" },
			new AnimationEvent { functionName = "StartSync" },
			new AnimationEvent { functionName = "EndCutscene", time = length },
		};
		go.AddComponent<Animation>().clip = clip;
		Cutscene cutscene = go.AddComponent<Cutscene>();
		cutscene.cutSceneNumber = flag;
		cutscene.loadLevel = next;
	}

	// Two book pages and two subtitles over the narration; the texts are the scene's
	// "CutsceneText/cutsceneText_2_Selnovia" and "CutsceneText/subtitles_2_<language>".
	static void BookCutscene()
	{
		const int number = 2;
		RegisterTextIfMissing("CutsceneText/cutsceneText_" + number + "_Selnovia", "+1\nThe first page.\n-1\n+2\nThe second page.\n-2\n");
		RegisterTextIfMissing("CutsceneText/subtitles_" + number + "_" + GameInfo.Instance.GameLanguageEnglishString(-1).ToLower(), "+1\nThe first line.\n-1\n+2\nThe second line.\n-2\n");
		CutsceneCommon(8f);
		SelnoviaTextParent book = new GameObject("SelnoviaTextParent").AddComponent<SelnoviaTextParent>();
		book.cutsceneNumber = number;
		book.loadLevel = 2;
		book.SelnoviaTextScript = new SelnoviaText[2];
		for (int i = 0; i < 2; i++)
		{
			SelnoviaText page = new GameObject("Page" + (i + 1)).AddComponent<SelnoviaText>();
			page.transform.parent = book.transform;
			new GameObject("Text").AddComponent<TextMesh>().transform.parent = page.transform;
			new GameObject("TextBrown").AddComponent<TextMesh>().transform.parent = page.transform;
			book.SelnoviaTextScript[i] = page;
		}
		book.bookTextStarttime = new[] { 1f, 4f };
		book.subtitlesStartTime = new[] { 1.5f, 3f };
		book.subtitlesTextMesh = new GameObject("Subtitles").AddComponent<TextMesh>();
		book.BehindText = new GameObject("BehindText").transform;
	}

	static void RegisterTextIfMissing(string path, string text)
	{
		if (Resources.Load<TextAsset>(path).text == "") Resources.Register(path, new TextAsset(text));
	}

	// The narration the scene syncs to and the black fade it ends with.
	static void CutsceneCommon(float narration)
	{
		AudioSource audio = new GameObject("CutsceneAudio").AddComponent<AudioSource>();
		audio.playOnAwake = false;
		audio.clip = Resources.Load<AudioClip>("CutsceneNarration");
		audio.clip.length = narration;
		GameObject fade = new GameObject("BlackFade");
		fade.AddComponent<tk2dSprite>().color = new Color(0f, 0f, 0f, 0f);
		fade.AddComponent<AlphaFade>();
	}

	// Credit pages appear one after another.
	static void Credits()
	{
		global::Credits credits = new GameObject("Credits").AddComponent<global::Credits>();
		credits.activateObjects = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			credits.activateObjects[i] = new GameObject("CreditsPage" + (i + 1));
			credits.activateObjects[i].SetActive(false);
		}
		credits.waitingTimes = new[] { 1f, 4f, 4f };
	}
}
