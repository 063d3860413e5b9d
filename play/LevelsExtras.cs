// Cutscene scenes (28-37, "Cutscene_Intro") and credits (38).
using UnityEngine;

public static partial class Levels
{
	static void FillExtras() { }
}
