using UnityEngine;
using System.Collections;

/// <summary>
/// The one-life hardcore run. StartMenu.PlayHardcore adds it to the GameInfo object; it plays the
/// levels of the four worlds in a row on difficulty 3 through the loading scene. FinishLevel
/// reports each finished level and PlayerMod a death. Finishing the last level puts the day of
/// the run on the "hardcore" board, as a yyyymmdd number (HardcoreMenu shows its scores as
/// dates); finishing or dying returns to the menu with the previous difficulty, and the
/// component goes.
/// </summary>
public class HardcoreMode : MonoBehaviour
{
	private const int firstLevel = 7;
	private const int lastLevel = 26;
	private int previousDifficulty;

	IEnumerator Start()
	{
		previousDifficulty = GameInfo.Instance.GameDifficulty;
		GameInfo.Instance.GameDifficulty = 3;
		// The menu's black fade runs first.
		yield return new WaitForSeconds(0.7f);
		LoadLevel(firstLevel);
	}

	public void FinishLevel()
	{
		if (GameInfo.Instance.LastLevel < lastLevel)
		{
			LoadLevel(GameInfo.Instance.LastLevel + 1);
			return;
		}
		if (GameInfo.Instance.OnlineScores())
			GameInfo.Instance.highScoreInterface.UploadScore(int.Parse(System.DateTime.Now.ToString("yyyyMMdd")), "hardcore");
		EndRun();
	}

	public void Death()
	{
		EndRun();
	}

	/// <summary>
	/// Levels 7 to 26 are the four worlds' five levels each.
	/// </summary>
	private void LoadLevel(int level)
	{
		GameInfo.Instance.WorldSelected = (level - firstLevel) / 5 + 1;
		GameInfo.Instance.LevelSelected = (level - firstLevel) % 5 + 1;
		GameInfo.Instance.LevelToLoad = level;
		Application.LoadLevel(3);
	}

	private void EndRun()
	{
		GameInfo.Instance.GameDifficulty = previousDifficulty;
		// With the difficulty back, the loading scene would show the last level's results; a run has none.
		GameInfo.Instance.JustFinishedLevel = false;
		GameInfo.Instance.LevelToLoad = 2;
		Application.LoadLevel(3);
		Destroy(this);
	}
}
