// The level table: each builder creates just the objects that the level's scripts look up or
// bind, named, tagged and wired as the scripts expect (no art, no extra content).
using UnityEngine;

public static partial class Levels
{
	public static void Fill()
	{
		Engine.AddLevel(0, "Startup", Startup);
		Engine.AddLevel(1, "Intro", Intro);
		Engine.AddLevel(2, "Menu", Menu);
		Engine.AddLevel(3, "Loading", Loading);
		Engine.AddLevel(4, "Tutorial1", PlayerLevel);
		FillExtras();
	}

	static void Startup()
	{
		new GameObject("Startup").AddComponent<global::Startup>();
	}
}
