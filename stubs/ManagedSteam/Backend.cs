// Stand-in for the Steam client wrapper ManagedSteam: the in-memory servers (users, leaderboards, achievements).
using System.Collections.Generic;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	static class SteamBackend
	{
		public const uint AppId = 480;
		public const ulong LocalUser = 76561197960265729UL;

		public sealed class Person
		{
			public readonly string Name;
			public readonly bool Friend;
			public Person(string name, bool friend) { Name = name; Friend = friend; }
		}

		public static readonly Dictionary<ulong, Person> Users = new Dictionary<ulong, Person>();
		public static readonly List<string> Achievements = new List<string>();
		static readonly List<Leaderboard> boards = new List<Leaderboard>();

		public static Leaderboard Board(string name)
		{
			Leaderboard board = boards.Find(b => b.Name == name);
			if (board == null) boards.Add(board = new Leaderboard(name, new LeaderboardHandle((ulong)boards.Count + 1)));
			return board;
		}

		public static Leaderboard Find(LeaderboardHandle handle)
		{
			return handle.Value >= 1 && handle.Value <= (ulong)boards.Count ? boards[(int)handle.Value - 1] : null;
		}

		public static void Clear() { Users.Clear(); Achievements.Clear(); boards.Clear(); }
	}

	/// <summary>Rows are kept in rank order: lowest score first, equal scores in the order they were stored.</summary>
	sealed class Leaderboard
	{
		sealed class Row { public ulong User; public int Score; public int[] Details; }

		public readonly string Name;
		public readonly LeaderboardHandle Handle;
		readonly List<Row> rows = new List<Row>();

		public Leaderboard(string name, LeaderboardHandle handle) { Name = name; Handle = handle; }

		/// <summary>Stores the user's score unless keeping the best and the stored one is as good; answers whether it changed.</summary>
		public bool Put(ulong user, int score, int[] details, bool force)
		{
			int old = rows.FindIndex(r => r.User == user);
			if (old >= 0)
			{
				if (!force && rows[old].Score <= score) return false;
				rows.RemoveAt(old);
			}
			int at = rows.FindIndex(r => r.Score > score);
			rows.Insert(at < 0 ? rows.Count : at, new Row { User = user, Score = score, Details = (int[])details.Clone() });
			return true;
		}

		/// <summary>Global: ranks start..end. GlobalAroundUser: ranks relative to the user's (none when unranked).
		/// Friends: the user and their friends, range ignored. Users: the logged-on user's own entry.</summary>
		public LeaderboardEntry[] Download(LeaderboardDataRequest request, int start, int end)
		{
			int mine = rows.FindIndex(r => r.User == SteamBackend.LocalUser) + 1;
			List<LeaderboardEntry> found = new List<LeaderboardEntry>();
			for (int i = 0; i < rows.Count; i++)
			{
				Row row = rows[i];
				int rank = i + 1;
				SteamBackend.Person person;
				bool keep;
				if (request == LeaderboardDataRequest.Global) keep = rank >= start && rank <= end;
				else if (request == LeaderboardDataRequest.GlobalAroundUser) keep = mine > 0 && rank >= mine + start && rank <= mine + end;
				else if (request == LeaderboardDataRequest.Friends) keep = row.User == SteamBackend.LocalUser || (SteamBackend.Users.TryGetValue(row.User, out person) && person.Friend);
				else keep = row.User == SteamBackend.LocalUser;
				if (keep) found.Add(new LeaderboardEntry { User = new SteamID(row.User), Rank = rank, Score = row.Score, Details = row.Details });
			}
			return found.ToArray();
		}
	}
}
