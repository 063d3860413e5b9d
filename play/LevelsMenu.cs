// Level 2: the menu (start menu, settings, extras, level selection).
using UnityEngine;

public static partial class Levels
{
	static void Menu() { }
}
