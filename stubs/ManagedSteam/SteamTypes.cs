// Stand-in for the Steam client wrapper ManagedSteam: the value types (ids, handles, leaderboard enums).
using System.Globalization;

namespace ManagedSteam.SteamTypes
{
	public struct SteamID
	{
		readonly ulong value;
		public SteamID(ulong value) { this.value = value; }
		public ulong AsUInt64 { get { return value; } }
		public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }
	}

	public struct AppID
	{
		readonly uint value;
		public AppID(uint value) { this.value = value; }
		public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }
	}

	/// <summary>0 is no board; a found board is its place in the stand-in's board list plus one.</summary>
	public struct LeaderboardHandle
	{
		internal readonly ulong Value;
		internal LeaderboardHandle(ulong value) { Value = value; }
	}

	public struct LeaderboardEntriesHandle
	{
		internal readonly ulong Value;
		internal LeaderboardEntriesHandle(ulong value) { Value = value; }
	}

	public struct LeaderboardEntry
	{
		public SteamID User;
		public int Rank;
		public int Score;
		internal int[] Details;
	}

	public enum LeaderboardDataRequest { Global, GlobalAroundUser, Friends, Users }
	/// <summary>Ascending: the lowest score ranks first.</summary>
	public enum LeaderboardSortMethod { Ascending }
	public enum LeaderboardDisplayType { TimeMilliSeconds }
	/// <summary>KeepBest: an upload that is not better than the stored score leaves it unchanged.</summary>
	public enum LeaderboardUploadScoreMethod { KeepBest }
	public enum UserHasLicenseForAppResult { DoesNotHaveLicense }
}
