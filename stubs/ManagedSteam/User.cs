// Stand-in for the Steam client wrapper's User component: reports the logged-on Steam user once.
using ManagedSteam;
using ManagedSteam.SteamTypes;
using UnityEngine;

public class User : MonoBehaviour
{
	void Start()
	{
		Steam steam = Steamworks.SteamInterface;
		if (steam == null || !steam.User.IsLoggedOn()) return;
		SteamID id = steam.User.GetSteamID();
		Debug.Log("Steam user " + steam.Friends.GetFriendPersonaName(id) + " (" + id + ") logged on");
	}
}
