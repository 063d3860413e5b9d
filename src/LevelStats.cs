/*
 * Serializable groups of scene references, filled in through the inspector, for a level stats
 * display: one group for the player's own results and one for online ranked rows.
 */
using UnityEngine;

[System.Serializable]
public class LevelStatsYou
{
	public GameObject levelStatsParent;
	public TextMesh levelName;
	public tk2dAnimatedSprite currentTrophy;
	public TextMesh bestTime;
	public TextMesh totalDeaths;
	public TextMesh parTimeSilver;
	public TextMesh parTimeGold;
	
	public GameObject progressSilver;
	public GameObject progressGold;
}

[System.Serializable]
public class LevelStatsOnline
{
	public GameObject levelStatsParent;
	public TextMesh playerRanks;
	public TextMesh playerNames;
	public TextMesh playerTimes;
	
	public tk2dAnimatedSprite[] trophySprites;
	
	public tk2dAnimatedSprite[] bgSprites;
}
