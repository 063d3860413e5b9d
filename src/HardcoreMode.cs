using UnityEngine;
using System.Collections;

/// <summary>
/// The one-life hardcore run. StartMenu.PlayHardcore adds it to the GameInfo object; it plays the
/// levels of the four worlds in a row on difficulty 3 through the loading scene, adding up their
/// times. FinishLevel reports each finished level and PlayerMod a death. Finishing the last level
/// uploads the total to the "hardcore" board; finishing or dying returns to the menu with the
/// previous difficulty, and the component goes.
/// </summary>
public class HardcoreMode : MonoBehaviour
{
	private const int firstLevel = 7;
	private const int lastLevel = 26;
	private int previousDifficulty;
	private int totalTime;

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
		totalTime += GameInfo.Instance.LastLevelTime;
		if (GameInfo.Instance.LastLevel < lastLevel)
		{
			LoadLevel(GameInfo.Instance.LastLevel + 1);
			return;
		}
		if (GameInfo.Instance.OnlineScores())
			GameInfo.Instance.highScoreInterface.UploadScore(totalTime, "hardcore");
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
		GameInfo.Instance.LevelToLoad = 2;
		Application.LoadLevel(3);
		Destroy(this);
	}
}
