using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The level selection of the menu, on the object that also holds CheatCode. Its level buttons
/// send PlayLevel with the level number (1-based) and, on hover, DisplayStats and HideStats; the
/// world arrows send ChangeWorld. DeactivateButtons hides the world's buttons while the domain
/// circle turns, FinishRotating brings the selected world's buttons back.
/// </summary>
public class LevelSelection : MonoBehaviour
{
	public GameObject whatMenuObject;
	public RotateToDegrees domainCircleRotate;

	/// <summary>
	/// One parent per world (0 Tut to 4 Dawn) holding that world's level buttons.
	/// </summary>
	public GameObject[] worldButtons;

	public LevelStatsYou levelStatsYou;
	public LevelStatsOnline levelStatsOnline;

	/// <summary>
	/// Circle angle per world, as in StartMenu.
	/// </summary>
	private int[] domainRotations = new int[5] {270, 0, 90, 180, 270};

	void OnEnable()
	{
		FinishRotating();
	}

	/// <summary>
	/// The tutorial's levels 1 to 3 are scenes 4 to 6; world w's levels 1 to 5 are scenes
	/// 7 + (w-1)*5 to 11 + (w-1)*5. The boss level (5) opens once the world's four levels are done.
	/// </summary>
	void PlayLevel(int level)
	{
		int world = GameInfo.Instance.WorldSelected;

		if (level == 5 && GameInfo.Instance.DomainProgress(world) < 4) {
			return;
		}

		GameInfo.Instance.LevelSelected = level;
		if (world == 0) {
			GameInfo.Instance.LevelToLoad = 3 + level;
		} else {
			GameInfo.Instance.LevelToLoad = 7 + (world - 1) * 5 + (level - 1);
		}

		DeactivateButtons();
		StartCoroutine("LoadTheLevel");
	}

	IEnumerator LoadTheLevel()
	{
		CameraFullscreenEffects camFullEffect = (CameraFullscreenEffects)FindObjectOfType(typeof(CameraFullscreenEffects));
		camFullEffect.BlackFade(true);

		yield return new WaitForSeconds(0.8f);

		Application.LoadLevel(3);
	}

	/// <summary>
	/// Only worlds up to the first unfinished one can be chosen.
	/// </summary>
	void ChangeWorld(int dir)
	{
		int world = GameInfo.Instance.WorldSelected + dir;

		if (world < 0 || world > GameInfo.Instance.GetWorldDomainProgression()) {
			return;
		}

		DeactivateButtons();

		GameInfo.Instance.WorldSelected = world;
		GameInfo.Instance.RotateToWorld = world;
		domainCircleRotate.RotateToAngle(new Vector3(0, 0, domainRotations[world]), 180f, 0);
		whatMenuObject.SendMessage("ChangeMenu", world + 3);

		Invoke("FinishRotating", 1);
	}

	void DeactivateButtons()
	{
		GameInfo.Instance.CanClick = false;
		HideStats();
		for (int i = 0; i < worldButtons.Length; i++) {
			worldButtons[i].SetActive(false);
		}
	}

	/// <summary>
	/// Switching the buttons back on refreshes their finished marks (LevelButton, BossButton) and
	/// lets clicks through again; progress made meanwhile (a cheated level) is saved.
	/// </summary>
	void FinishRotating()
	{
		for (int i = 0; i < worldButtons.Length; i++) {
			worldButtons[i].SetActive(i == GameInfo.Instance.WorldSelected);
		}
		GameInfo.Instance.CanClick = true;

		if (GameInfo.Instance.SaveProgression) {
			GameInfo.Instance.SaveProgression = false;
			GameInfo.Instance.SaveGame();
		}
	}

	/// <summary>
	/// Fills the player's panel from the offline scores and the online panel from the level's
	/// global board, followed by the entries around the player that the top does not show.
	/// </summary>
	void DisplayStats(int level)
	{
		int world = GameInfo.Instance.WorldSelected;
		string map = GameInfo.Instance.GetLevelNameByIndex(level - 1);
		List<int> parTimes = GameInfo.Instance.achievementChecker.GetParTimesbyLevel(world, level - 1);

		levelStatsYou.levelName.text = GameInfo.Instance.LevelRealName(world, level - 1);
		levelStatsYou.parTimeGold.text = LoadingScene.TimeToString(parTimes[0], 1);
		levelStatsYou.parTimeSilver.text = LoadingScene.TimeToString(parTimes[1], 1);
		levelStatsYou.totalDeaths.text = GameInfo.Instance.offlineHighScores.GetDeathCountForMap(map).ToString();

		// A level never finished has no best time (int.MaxValue) and shows no trophy.
		int yourTime = GameInfo.Instance.offlineHighScores.GetHighScoreForMap(map);
		if (yourTime == int.MaxValue) {
			levelStatsYou.bestTime.text = "-";
			levelStatsYou.currentTrophy.Play("Trophy_Transparant");
		} else {
			levelStatsYou.bestTime.text = LoadingScene.TimeToString(yourTime, 0);
			levelStatsYou.currentTrophy.Play(TrophyForTime(yourTime, parTimes));
		}
		levelStatsYou.progressSilver.SetActive(yourTime <= parTimes[1]);
		levelStatsYou.progressGold.SetActive(yourTime <= parTimes[0]);
		levelStatsYou.levelStatsParent.SetActive(true);

		if (!GameInfo.Instance.OnlineScores()) {
			return;
		}

		string board = GameInfo.Instance.LevelIDsByDomain(world)[level - 1].ToLower();
		List<AaruHighScoresInterface.ScoreEntry> entries = new List<AaruHighScoresInterface.ScoreEntry>();
		List<AaruHighScoresInterface.ScoreEntry> found;
		if (GameInfo.Instance.highScoreInterface.mLeaderboardsGlobal.TryGetValue(board, out found)) {
			entries.AddRange(found);
		}
		if (GameInfo.Instance.highScoreInterface.mLeaderboardsGlobalAroundUser.TryGetValue(board, out found)) {
			foreach (AaruHighScoresInterface.ScoreEntry entry in found) {
				if (!entries.Contains(entry)) {
					entries.Add(entry);
				}
			}
		}

		levelStatsOnline.playerRanks.text = string.Empty;
		levelStatsOnline.playerNames.text = string.Empty;
		levelStatsOnline.playerTimes.text = string.Empty;

		// Spare rows get blank lines and transparent sprites so the columns stay aligned.
		for (int i = 0; i < levelStatsOnline.bgSprites.Length; i++) {
			if (i < entries.Count) {
				levelStatsOnline.playerRanks.text += entries[i].rank + "\n";
				levelStatsOnline.playerNames.text += GameInfo.Instance.highScoreInterface.ParseUserId(entries[i].userId) + "\n";
				levelStatsOnline.playerTimes.text += LoadingScene.TimeToString(entries[i].score, 0) + "\n";
				levelStatsOnline.trophySprites[i].Play(TrophyForTime(entries[i].score, parTimes));
				levelStatsOnline.bgSprites[i].Play("PlayerStatsBG");
			} else {
				levelStatsOnline.playerRanks.text += "\n";
				levelStatsOnline.playerNames.text += "\n";
				levelStatsOnline.playerTimes.text += "\n";
				levelStatsOnline.trophySprites[i].Play("Trophy_Transparant");
				levelStatsOnline.bgSprites[i].Play("Trophy_Transparant");
			}
		}
		levelStatsOnline.levelStatsParent.SetActive(true);
	}

	void HideStats()
	{
		levelStatsYou.levelStatsParent.SetActive(false);
		levelStatsOnline.levelStatsParent.SetActive(false);
	}

	/// <summary>
	/// parTimes[0] is gold and parTimes[1] silver; a time equal to a par reaches it.
	/// </summary>
	private string TrophyForTime(int theTime, List<int> parTimes)
	{
		if (theTime <= parTimes[0]) {
			return "Trophy_3";
		} else if (theTime <= parTimes[1]) {
			return "Trophy_2";
		}
		return "Trophy_1";
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
}
