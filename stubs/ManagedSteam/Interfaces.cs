// Stand-in for the Steam client wrapper ManagedSteam: the user, friends and stats interfaces the game calls.
using ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public interface IUser
	{
		SteamID GetSteamID();
		bool IsLoggedOn();
		UserHasLicenseForAppResult UserHasLicenseForApp(SteamID steamID, AppID appID);
	}

	public interface IFriends
	{
		event CallbackEvent<GameOverlayActivated> GameOverlayActivated;
		string GetFriendPersonaName(SteamID steamIDFriend);
	}

	/// <summary>The asynchronous calls answer through the events on a later Steam.Update.</summary>
	public interface IStats
	{
		event ResultEvent<LeaderboardFindResult> LeaderboardFindResult;
		event ResultEvent<LeaderboardScoresDownloaded> LeaderboardScoresDownloaded;
		event ResultEvent<LeaderboardScoreUploaded> LeaderboardScoreUploaded;
		void FindOrCreateLeaderboard(string leaderboardName, LeaderboardSortMethod sortMethod, LeaderboardDisplayType displayType);
		string GetLeaderboardName(LeaderboardHandle leaderboard);
		void DownloadLeaderboardEntries(LeaderboardHandle leaderboard, LeaderboardDataRequest request, int rangeStart, int rangeEnd);
		bool GetDownloadedLeaderboardEntry(LeaderboardEntriesHandle entries, int index, out LeaderboardEntry entry, int[] details);
		void UploadLeaderboardScore(LeaderboardHandle leaderboard, LeaderboardUploadScoreMethod method, int score, int[] details);
		bool SetAchievement(string name);
	}
}
