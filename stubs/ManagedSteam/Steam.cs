// Stand-in for the Steam client wrapper ManagedSteam: the Steam entry point, in memory, no Steam client or network.
using System;
using System.Collections.Generic;
using ManagedSteam.Exceptions;
using ManagedSteam.SteamTypes;

namespace ManagedSteam
{
	public delegate void ResultEvent<T>(T value, bool ioFailure);
	public delegate void CallbackEvent<T>(T value);

	public class Steam
	{
		static bool loaded;
		static Steam live;
		readonly Queue<Action> pending = new Queue<Action>();
		bool active = true;

		/// <summary>Stand-in only: false means the Steam client is not running, so Initialize throws
		/// SteamInitializeFailedException and IsSteamRunning answers false.</summary>
		public static bool StandInRunning = true;
		/// <summary>Stand-in only: the persona name of the logged-on user.</summary>
		public static string StandInPersonaName = "Player";
		/// <summary>Stand-in only: achievements set so far, in the order they were set.</summary>
		public static IReadOnlyList<string> StandInAchievements { get { return SteamBackend.Achievements; } }
		/// <summary>Stand-in only: another Steam user, a friend of the logged-on user or not.</summary>
		public static void StandInAddUser(ulong id, string personaName, bool friend) { SteamBackend.Users[id] = new SteamBackend.Person(personaName, friend); }
		/// <summary>Stand-in only: puts a user's score on a board (created if missing), replacing an older score.</summary>
		public static void StandInSetScore(string leaderboard, ulong user, int score) { SteamBackend.Board(leaderboard).Put(user, score, new int[0], true); }
		/// <summary>Stand-in only: forgets boards, users and achievements, restores the defaults and shuts down the live interface.</summary>
		public static void StandInReset()
		{
			if (live != null) live.Close();
			SteamBackend.Clear();
			StandInRunning = true;
			StandInPersonaName = "Player";
		}

		public event Action<Exception> ExceptionThrown;
		public IUser User { get; private set; }
		public IFriends Friends { get; private set; }
		public IStats Stats { get; private set; }
		public AppID AppID { get; private set; }

		Steam()
		{
			AppID = new AppID(SteamBackend.AppId);
			User = new SteamUser(this);
			Friends = new SteamFriends();
			Stats = new SteamStats(this);
		}

		/// <summary>The licence check of the stand-in always asks the game to be started again through Steam.</summary>
		public static bool RestartAppIfNecessary(uint appId) { return true; }

		public static Steam Initialize()
		{
			if (loaded) throw new AlreadyLoadedException("The Steam interface is already initialized; call Shutdown or ReleaseManagedResources first.");
			if (!StandInRunning) throw new SteamInitializeFailedException("SteamAPI_Init failed: the Steam client is not running.");
			loaded = true;
			live = new Steam();
			return live;
		}

		public bool IsSteamRunning() { return active && StandInRunning; }

		/// <summary>Delivers the results queued before this call; results queued by the handlers wait for the next call.
		/// A handler's exception goes to ExceptionThrown, or is thrown on when nobody listens.</summary>
		public void Update()
		{
			if (!IsSteamRunning()) return;
			for (int n = pending.Count; n > 0 && active; n--)
			{
				Action deliver = pending.Dequeue();
				try { deliver(); }
				catch (Exception e)
				{
					if (ExceptionThrown == null) throw;
					ExceptionThrown(e);
				}
			}
		}

		public void Shutdown() { Close(); }
		public void ReleaseManagedResources() { Close(); }

		void Close()
		{
			if (!active) return;
			active = false;
			pending.Clear();
			if (live == this) { live = null; loaded = false; }
		}

		internal void Post(Action deliver) { if (active) pending.Enqueue(deliver); }
	}
}
