/*
 * Serializable holder for one string, one integer and one float, defaulting to empty or zero.
 */
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	[System.Serializable]
	public class TileInfo 
	{
		public string stringVal = string.Empty;
		public int intVal = 0;
		public float floatVal = 0.0f;
	}

}
