/*
 * Serializable per-layer settings; collider building skips layers with generateCollider false, and
 * mesh building reads useColor and skipMeshGeneration.
 */
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	[System.Serializable]
	public class LayerInfo
	{
		public string name;
		public int hash = 0;
	
		public bool useColor = true;
		public bool generateCollider = true;
		public int unityLayer = 0;
		public float z = 0.1f;
		
		// newest additions
		public bool skipMeshGeneration = false;
	}
}
