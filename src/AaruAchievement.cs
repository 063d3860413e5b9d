/*
 * Decides which achievement keys a player earned in one domain by comparing the stored high scores
 * of the domain's five levels with a threshold pair for each level. GetAchivement first checks
 * that the domain is complete, then gathers scores through GetHighScoreListByDomain. It tests each
 * level against GetParTimesbyLevel and names keys with the prefix from GetAchivementNameByDomain.
 * When DomainDawn[4] is 1, the same test over all twenty levels of domains 1 to 4 adds world keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class AaruAchievement {

	private bool isConsole;

	public AaruAchievement() {
		isConsole = false;
	}

	/// <summary>
	/// Keys come in the order gold, silver, bronze, then any world keys, and bronze is always
	/// present once the checks pass. When a check fails, the list holds one empty string rather
	/// than being empty.
	/// </summary>
	public List<string> GetAchivement(int domain) {
		List<string> completedAchievements = new List<string>();

		// If the domain isn't complete don't even try
		if (GameInfo.Instance.DomainProgress(domain) != 5 || domain == 0) {
			// Domain 0 never earns keys here, and neither does a domain whose progress value is
			// anything other than 5.
			completedAchievements.Add(string.Empty);
			return completedAchievements;
		}
		
		// Get all the high scores, and return empty if incomplete
		List<int> highScores = GetHighScoreListByDomain(domain);
		// Without this stop, an unscored level would only fail gold and silver, and bronze would
		// still be added.
		if (highScores.Contains(int.MaxValue)) {
			completedAchievements.Add(string.Empty);
			return completedAchievements;
		}
		
		// Both flags start true and any level that misses its threshold clears them. Gold
		// therefore needs all five scores at or under the first value, and silver all five at or
		// under the second.
		bool gold = true;
		bool silver = true;
		// Go through all the highScores and compare with the par times
		for (int i=0; i<5; i++) {
			// The test is strict, so a tie passes. For domain 1 level 0 the pair is 55000 and
			// 100000, and a score of 70000 fails gold (55000 < 70000) but keeps silver.
			if (GetParTimesbyLevel(domain, i)[0] < highScores[i]) gold = false;
			if (GetParTimesbyLevel(domain, i)[1] < highScores[i]) silver = false;
		}
		
		// Send out the achievements that the player got
		if (gold) completedAchievements.Add(GetAchivementNameByDomain(domain) + "_gold");
		if (silver) completedAchievements.Add(GetAchivementNameByDomain(domain) + "_silver");
		completedAchievements.Add(GetAchivementNameByDomain(domain) + "_bronze");
		
		// World keys are added only when DomainDawn[4] is 1, and only after this domain has passed
		// the checks above.
		if (GameInfo.Instance.DomainDawn[4] == 1) {
			completedAchievements.AddRange(GetWorldAchievement());
		}
		return completedAchievements;
	}
	
	/// <summary>
	/// Joins scores for domains 1 to 4 and thresholds in the same nested order, so entry i belongs
	/// to domain i / 5 + 1, level i % 5; for i = 7 that is domain 2, level 2. Any unscored level
	/// gives an empty list.
	/// </summary>
	private List<string> GetWorldAchievement() {
		List<string> worldListString = new List<string>();
		// Check if the world is complete
		
		// Get all the high scores, and return empty if incomplete
		List<int> highScores = GetHighScoreListByDomain(1);
		highScores.AddRange(GetHighScoreListByDomain(2));
		highScores.AddRange(GetHighScoreListByDomain(3));
		highScores.AddRange(GetHighScoreListByDomain(4));
		if (highScores.Contains(int.MaxValue)) {
			return worldListString;
		}
		
		List<int> goldParTimes = new List<int>();
		List<int> silverParTimes = new List<int>();
		for (int i=1; i<5; i++) {
			for (int j=0; j<5; j++) {
				goldParTimes.Add(GetParTimesbyLevel(i, j)[0]);
				silverParTimes.Add(GetParTimesbyLevel(i, j)[1]);
			}
		}
		
		bool totalGold = true;
		bool totalSilver = true;
		for (int i=0; i<20; i++) {
			if (goldParTimes[i] < highScores[i]) totalGold = false;
			if (silverParTimes[i] < highScores[i]) totalSilver = false;
		}
		
		// Send out the achievements that the player got
		if (totalGold) worldListString.Add("world_gold");
		if (totalSilver) worldListString.Add("world_silver");
		worldListString.Add("world_bronze");
		return worldListString;
	}
	
	/// <summary>
	/// Reads the first five level IDs, so LevelIDsByDomain must return at least five. Scores stay
	/// in that order to line up with level indices 0 to 4.
	/// </summary>
	private List<int> GetHighScoreListByDomain(int domain) {
		List<int> highScores = new List<int>();
		string[] mapList = GameInfo.Instance.LevelIDsByDomain(domain);
		for (int i=0; i<5; i++) {
			highScores.Add(GameInfo.Instance.offlineHighScores.GetHighScoreForMap(mapList[i]));
		}
		return highScores;
	}
	
	/// <summary>
	/// Builds a new two-element list, gold value first and silver second, or returns null when
	/// domain or level is outside 0 to 4. Domain 0 defines only levels 0 to 2, so levels 3 and 4
	/// fall to its default pair of 45000 and 100000.
	/// </summary>
	public List<int> GetParTimesbyLevel(int domain, int level) {
		if (domain > 4 || domain < 0) {
			return null;
		}
		if (level > 4 || level < 0) {
			return null;
		}
		switch (domain) {
		case 0:
			switch (level) {
			case 0:
				List<int> parTimes0000 = new List<int>();
				parTimes0000.Add(22000);	parTimes0000.Add(44000);
				return parTimes0000;
			case 1:
				List<int> parTimes0100 = new List<int>();
				parTimes0100.Add(40000);	parTimes0100.Add(90000);
				return parTimes0100;
			case 2:
				List<int> parTimes0200 = new List<int>();
				parTimes0200.Add(45000);	parTimes0200.Add(100000);
				return parTimes0200;
			default:
				List<int> parTimesDef0 = new List<int>();
				parTimesDef0.Add(45000);	parTimesDef0.Add(100000);
				return parTimesDef0;
			}
		case 1:
			switch (level) {
			case 0:
				List<int> parTimes1000 = new List<int>();
				parTimes1000.Add(55000);	parTimes1000.Add(100000);
				return parTimes1000;
			case 1:
				List<int> parTimes1100 = new List<int>();
				parTimes1100.Add(100000);	parTimes1100.Add(185000);
				return parTimes1100;
			case 2:
				List<int> parTimes1200 = new List<int>();
				parTimes1200.Add(75000);	parTimes1200.Add(120000);
				return parTimes1200;
			case 3:
				List<int> parTimes1300 = new List<int>();
				parTimes1300.Add(85000);	parTimes1300.Add(140000);
				return parTimes1300;
			case 4:
				List<int> parTimes1400 = new List<int>();
				parTimes1400.Add(200000);	parTimes1400.Add(350000);
				return parTimes1400;
			default:
				List<int> parTimesDef1 = new List<int>();
				parTimesDef1.Add(200000);	parTimesDef1.Add(350000);
				return parTimesDef1;
			}
		case 2:
			switch (level) {
			case 0:
				List<int> parTimes2000 = new List<int>();
				parTimes2000.Add(60000);	parTimes2000.Add(170000);
				return parTimes2000;
			case 1:
				List<int> parTimes2100 = new List<int>();
				parTimes2100.Add(80000);	parTimes2100.Add(135000);
				return parTimes2100;
			case 2:
				List<int> parTimes2200 = new List<int>();
				parTimes2200.Add(150000);	parTimes2200.Add(205000);
				return parTimes2200;
			case 3:
				List<int> parTimes2300 = new List<int>();
				parTimes2300.Add(90000);	parTimes2300.Add(125000);
				return parTimes2300;
			case 4:
				List<int> parTimes2400 = new List<int>();
				parTimes2400.Add(190000);	parTimes2400.Add(370000);
				return parTimes2400;
			default:
				List<int> parTimesDef2 = new List<int>();
				parTimesDef2.Add(190000);	parTimesDef2.Add(370000);
				return parTimesDef2;
			}
		case 3:
			switch (level) {
			case 0:
				List<int> parTimes3000 = new List<int>();
				parTimes3000.Add(95000);	parTimes3000.Add(170000);
				return parTimes3000;
			case 1:
				List<int> parTimes3100 = new List<int>();
				parTimes3100.Add(210000);	parTimes3100.Add(300000);
				return parTimes3100;
			case 2:
				List<int> parTimes3200 = new List<int>();
				parTimes3200.Add(165000);	parTimes3200.Add(235000);
				return parTimes3200;
			case 3:
				List<int> parTimes3300 = new List<int>();
				parTimes3300.Add(170000);	parTimes3300.Add(300000);
				return parTimes3300;
			case 4:
				List<int> parTimes3400 = new List<int>();
				parTimes3400.Add(300000);	parTimes3400.Add(650000);
				return parTimes3400;
			default:
				List<int> parTimesDef3 = new List<int>();
				parTimesDef3.Add(300000);	parTimesDef3.Add(650000);
				return parTimesDef3;
			}
		case 4:
			switch (level) {
			case 0:
				List<int> parTimes4000 = new List<int>();
				parTimes4000.Add(120000);	parTimes4000.Add(160000);
				return parTimes4000;
			case 1:
				List<int> parTimes4100 = new List<int>();
				parTimes4100.Add(300000);	parTimes4100.Add(400000);
				return parTimes4100;
			case 2:
				List<int> parTimes4200 = new List<int>();
				parTimes4200.Add(200000);	parTimes4200.Add(280000);
				return parTimes4200;
			case 3:
				List<int> parTimes4300 = new List<int>();
				parTimes4300.Add(240000);	parTimes4300.Add(315000);
				return parTimes4300;
			case 4:
				List<int> parTimes4400 = new List<int>();
				parTimes4400.Add(600000);	parTimes4400.Add(1200000);
				return parTimes4400;
			default:
				List<int> parTimesDef4 = new List<int>();
				parTimesDef4.Add(600000);	parTimesDef4.Add(1200000);
				return parTimesDef4;
			}
		default:
			break;
		}
		return null;
	}
	
	/// <summary>
	/// Maps domain indices to key prefixes; any other index gives an empty prefix, so keys would
	/// read like "_gold".
	/// </summary>
	private string GetAchivementNameByDomain(int domain) {
		switch (domain) {
		case 0:
			return "tut";
		case 1:
			return "day";
		case 2:
			return "dusk";
		case 3:
			return "night";
		case 4:
			return "dawn";
		default:
			return string.Empty;
		}
	}
}
