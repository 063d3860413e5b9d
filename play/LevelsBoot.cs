// Levels 1 (intro) and 3 (loading scene and results).
using UnityEngine;

public static partial class Levels
{
	static void Intro() { }
	static void Loading() { }
}
