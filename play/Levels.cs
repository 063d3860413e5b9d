// The level table: each builder creates just the objects that the level's scripts look up or
// bind, named, tagged and wired as the scripts expect (no art, no extra content).
using UnityEngine;

public static partial class Levels
{
	public static void Fill()
	{
		Engine.AddLevel(0, "Startup", Startup);
	}

	static void Startup()
	{
		new GameObject("Startup").AddComponent<global::Startup>();
	}
}
