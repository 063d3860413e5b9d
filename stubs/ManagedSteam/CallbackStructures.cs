// Stand-in for the Steam client wrapper ManagedSteam: the results its callbacks deliver.
using ManagedSteam.SteamTypes;

namespace ManagedSteam.CallbackStructures
{
	public struct GameOverlayActivated
	{
		public bool Active;
	}

	public struct LeaderboardFindResult
	{
		public LeaderboardHandle Leaderboard;
		public byte LeaderboardFound;
	}

	public struct LeaderboardScoresDownloaded
	{
		public LeaderboardHandle Leaderboard;
		public LeaderboardEntriesHandle Entries;
		public int EntryCount;
	}

	public struct LeaderboardScoreUploaded
	{
		public byte Success;
		public LeaderboardHandle Leaderboard;
		public byte ScoreChanged;
	}
}
