// Stand-in for the Steam client wrapper ManagedSteam: the in-memory user, friends and stats clients behind the interfaces.
using System;
using System.Collections.Generic;
using ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	/// <summary>
	/// Serves user, friends and stats calls from the in-memory SteamBackend.
	/// FindOrCreateLeaderboard, DownloadLeaderboardEntries and UploadLeaderboardScore build their
	/// result at once and post it to the owning Steam, whose Update raises the matching event
	/// later. Downloaded entries stay under a counting handle for GetDownloadedLeaderboardEntry.
	/// </summary>
	sealed class SteamUser : IUser
	{
		readonly Steam steam;
		public SteamUser(Steam steam) { this.steam = steam; }
		public SteamID GetSteamID() { return new SteamID(SteamBackend.LocalUser); }
		public bool IsLoggedOn() { return steam.IsSteamRunning(); }
		/// <summary>The stand-in never grants a licence.</summary>
		public UserHasLicenseForAppResult UserHasLicenseForApp(SteamID steamID, AppID appID) { return UserHasLicenseForAppResult.DoesNotHaveLicense; }
	}

	sealed class SteamFriends : IFriends
	{
		public event CallbackEvent<GameOverlayActivated> GameOverlayActivated;

		public string GetFriendPersonaName(SteamID steamIDFriend)
		{
			if (steamIDFriend.AsUInt64 == SteamBackend.LocalUser) return Steam.StandInPersonaName;
			SteamBackend.Person person;
			return SteamBackend.Users.TryGetValue(steamIDFriend.AsUInt64, out person) ? person.Name : "[unknown]";
		}
	}

	sealed class SteamStats : IStats
	{
		readonly Steam steam;
		readonly Dictionary<ulong, LeaderboardEntry[]> downloads = new Dictionary<ulong, LeaderboardEntry[]>();
		ulong lastDownload;

		public SteamStats(Steam steam) { this.steam = steam; }

		public event ResultEvent<LeaderboardFindResult> LeaderboardFindResult;
		public event ResultEvent<LeaderboardScoresDownloaded> LeaderboardScoresDownloaded;
		public event ResultEvent<LeaderboardScoreUploaded> LeaderboardScoreUploaded;

		public void FindOrCreateLeaderboard(string leaderboardName, LeaderboardSortMethod sortMethod, LeaderboardDisplayType displayType)
		{
			LeaderboardFindResult result = new LeaderboardFindResult();
			if (!string.IsNullOrEmpty(leaderboardName))
			{
				result.Leaderboard = SteamBackend.Board(leaderboardName).Handle;
				result.LeaderboardFound = 1;
			}
			steam.Post(() => { if (LeaderboardFindResult != null) LeaderboardFindResult(result, false); });
		}

		public string GetLeaderboardName(LeaderboardHandle leaderboard)
		{
			Leaderboard board = SteamBackend.Find(leaderboard);
			return board == null ? "" : board.Name;
		}

		public void DownloadLeaderboardEntries(LeaderboardHandle leaderboard, LeaderboardDataRequest request, int rangeStart, int rangeEnd)
		{
			Leaderboard board = SteamBackend.Find(leaderboard);
			LeaderboardEntry[] entries = board == null ? new LeaderboardEntry[0] : board.Download(request, rangeStart, rangeEnd);
			downloads[++lastDownload] = entries;
			LeaderboardScoresDownloaded result = new LeaderboardScoresDownloaded();
			result.Leaderboard = leaderboard;
			result.Entries = new LeaderboardEntriesHandle(lastDownload);
			result.EntryCount = entries.Length;
			steam.Post(() => { if (LeaderboardScoresDownloaded != null) LeaderboardScoresDownloaded(result, board == null); });
		}

		public bool GetDownloadedLeaderboardEntry(LeaderboardEntriesHandle entries, int index, out LeaderboardEntry entry, int[] details)
		{
			LeaderboardEntry[] list;
			entry = new LeaderboardEntry();
			if (!downloads.TryGetValue(entries.Value, out list) || index < 0 || index >= list.Length) return false;
			entry = list[index];
			if (details != null) Array.Copy(entry.Details, details, Math.Min(details.Length, entry.Details.Length));
			return true;
		}

		public void UploadLeaderboardScore(LeaderboardHandle leaderboard, LeaderboardUploadScoreMethod method, int score, int[] details)
		{
			Leaderboard board = SteamBackend.Find(leaderboard);
			LeaderboardScoreUploaded result = new LeaderboardScoreUploaded();
			result.Leaderboard = leaderboard;
			if (board != null)
			{
				result.Success = 1;
				bool changed = board.Put(SteamBackend.LocalUser, score, details ?? new int[0], method != LeaderboardUploadScoreMethod.KeepBest);
				result.ScoreChanged = (byte)(changed ? 1 : 0);
			}
			steam.Post(() => { if (LeaderboardScoreUploaded != null) LeaderboardScoreUploaded(result, false); });
		}

		public bool SetAchievement(string name)
		{
			if (string.IsNullOrEmpty(name)) return false;
			if (!SteamBackend.Achievements.Contains(name)) SteamBackend.Achievements.Add(name);
			return true;
		}
	}
}
