// Stand-in for the Steam client wrapper ManagedSteam: the exceptions Steam.Initialize throws.
using System;

namespace ManagedSteam.Exceptions
{
	public class AlreadyLoadedException : Exception
	{
		public AlreadyLoadedException(string message) : base(message) { }
	}

	public class SteamInitializeFailedException : Exception
	{
		public SteamInitializeFailedException(string message) : base(message) { }
	}

	public class SteamInterfaceInitializeFailedException : Exception
	{
	}
}
