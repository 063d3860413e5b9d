// Level 4: one playable tutorial level with the player.
using UnityEngine;

public static partial class Levels
{
	static void PlayerLevel() { }
}
