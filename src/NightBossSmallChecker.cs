using UnityEngine;

/// <summary>
/// Remembers which night boss sides are cleared. It survives the reload of its level after a
/// death and goes when another level loads.
/// </summary>
public class NightBossSmallChecker : MonoBehaviour
{
	public bool leftDestroyed;
	public bool middleDestroyed;
	public bool rightDestroyed;
	private int bossLevel;

	void Awake()
	{
		bossLevel = Application.loadedLevel;
		DontDestroyOnLoad(gameObject);
	}

	void OnLevelWasLoaded(int level)
	{
		if (level != bossLevel)
			Destroy(gameObject);
	}
}
