// Stand-in for 2D Toolkit's tile map (tk2dTileMap, its data, layers, chunks and colour channel): a plain replacement, see README.
using UnityEngine;
using tk2dRuntime.TileMap;

public class tk2dTileMapData
{
	public enum SortMethod { BottomLeft, TopLeft, BottomRight, TopRight }
	public enum TileType { Rectangular, Isometric }
	public Vector3 tileSize = Vector3.one;
	public TileType tileType = TileType.Rectangular;
	public SortMethod sortMethod = SortMethod.BottomLeft;
	public LayerInfo[] Layers = { new LayerInfo { name = "Layer 0" } };
	// Indexed by sprite id; a tile whose entry is set gets no quad in play mode and no collider.
	public Object[] tilePrefabs = new Object[0];

	public int NumLayers { get { return Layers.Length; } }
	// Isometric maps shift odd rows by half a tile.
	public void GetTileOffset(out float x, out float y)
	{
		x = tileType == TileType.Isometric ? 0.5f : 0f;
		y = 0f;
	}
}

// Tiles are set with SetTile; Build makes a child object per layer and per non-empty chunk and
// runs the render mesh and collider builders on them.
public class tk2dTileMap : MonoBehaviour
{
	public tk2dTileMapData data = new tk2dTileMapData();
	public tk2dSpriteCollectionData spriteCollection;
	public int width = 128, height = 128;
	public int partitionSizeX = 32, partitionSizeY = 32;
	public bool serializeRenderData;
	Layer[] layers;
	ColorChannel colorChannel;
	GameObject[] layerObjects;

	public tk2dSpriteCollectionData SpriteCollectionInst { get { return spriteCollection; } }
	public Layer[] Layers
	{
		get
		{
			if (layers == null || layers.Length != data.NumLayers)
			{
				layers = new Layer[data.NumLayers];
				for (int i = 0; i < layers.Length; i++) layers[i] = new Layer(data.Layers[i].hash, width, height, partitionSizeX, partitionSizeY);
			}
			return layers;
		}
	}
	public ColorChannel ColorChannel { get { return colorChannel ?? (colorChannel = new ColorChannel(width, height, partitionSizeX, partitionSizeY)); } }

	public void SetTile(int x, int y, int layer, int tile) { Layers[layer].SetTile(x, y, tile); }

	public Mesh GetOrCreateMesh() { return new Mesh { name = name + " chunk" }; }
	// A chunk keeps its mesh from build to build, so there is nothing to record at run time.
	public void TouchMesh(Mesh mesh) { }

	public void Build() { Build(false); }
	public void Build(bool force)
	{
		if (spriteCollection == null) spriteCollection = new tk2dSpriteCollectionData();
		int numSprites = spriteCollection.spriteDefinitions.Length;
		if (data.tilePrefabs.Length < numSprites) System.Array.Resize(ref data.tilePrefabs, numSprites);
		Layer[] all = Layers;
		if (layerObjects == null || layerObjects.Length != all.Length) layerObjects = new GameObject[all.Length];
		float z = 0f;
		for (int l = 0; l < all.Length; l++)
		{
			LayerInfo info = data.Layers[l];
			if (layerObjects[l] == null)
			{
				layerObjects[l] = new GameObject(string.IsNullOrEmpty(info.name) ? "Layer " + l : info.name);
				layerObjects[l].transform.parent = transform;
			}
			layerObjects[l].transform.localPosition = new Vector3(0f, 0f, z);
			layerObjects[l].layer = info.unityLayer;
			z -= info.z;
			Layer layer = all[l];
			for (int y = 0; y < layer.numRows; y++)
				for (int x = 0; x < layer.numColumns; x++)
				{
					SpriteChunk chunk = layer.GetChunk(x, y);
					if (chunk.IsEmpty || chunk.gameObject != null) continue;
					chunk.gameObject = new GameObject("Chunk " + y + " " + x, typeof(MeshFilter), typeof(MeshRenderer));
					chunk.gameObject.layer = info.unityLayer;
					chunk.gameObject.transform.parent = layerObjects[l].transform;
					chunk.gameObject.transform.localPosition = new Vector3(x * partitionSizeX * data.tileSize.x, y * partitionSizeY * data.tileSize.y, 0f);
					chunk.Dirty = true;
				}
		}
		RenderMeshBuilder.Build(this, false, force);
		ColliderBuilder.Build(this, force);
		foreach (Layer layer in all) foreach (SpriteChunk chunk in layer.chunks) chunk.Dirty = false;
		foreach (ColorChunk chunk in ColorChannel.chunks) chunk.Dirty = false;
	}
}

namespace tk2dRuntime.TileMap
{
	public class SpriteChunk
	{
		public GameObject gameObject;
		public Mesh mesh, colliderMesh;
		public MeshCollider meshCollider;
		// Row-major, divX entries per row; -1 is an empty tile.
		public int[] spriteIds;
		public bool Dirty;

		public SpriteChunk(int divX, int divY) { spriteIds = new int[divX * divY]; for (int i = 0; i < spriteIds.Length; i++) spriteIds[i] = -1; }
		public bool IsEmpty { get { foreach (int id in spriteIds) if (id >= 0) return false; return true; } }
		public void DestroyColliderData(tk2dTileMap tileMap)
		{
			if (colliderMesh != null) Object.DestroyImmediate(colliderMesh);
			if (meshCollider != null) Object.DestroyImmediate(meshCollider);
			colliderMesh = null;
			meshCollider = null;
		}
	}

	// The tiles of one layer, cut into chunks of divX by divY tiles.
	public class Layer
	{
		public int hash, width, height, divX, divY, numColumns, numRows;
		public SpriteChunk[] chunks;

		public Layer(int hash, int width, int height, int divX, int divY)
		{
			this.hash = hash; this.width = width; this.height = height; this.divX = divX; this.divY = divY;
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
			chunks = new SpriteChunk[numColumns * numRows];
			for (int i = 0; i < chunks.Length; i++) chunks[i] = new SpriteChunk(divX, divY);
		}
		public SpriteChunk GetChunk(int x, int y) { return chunks[y * numColumns + x]; }
		public bool IsEmpty { get { foreach (SpriteChunk c in chunks) if (!c.IsEmpty) return false; return true; } }
		public void SetTile(int x, int y, int tile)
		{
			SpriteChunk chunk = GetChunk(x / divX, y / divY);
			chunk.spriteIds[(y % divY) * divX + x % divX] = tile;
			chunk.Dirty = true;
		}
	}

	public class ColorChunk
	{
		// (divX + 1) * (divY + 1) corner colours, or none while the chunk has no colour set.
		public Color32[] colors = new Color32[0];
		public bool Dirty;
	}

	// Per-corner tile colours; a corner on a chunk edge is kept in every chunk that shares it.
	public class ColorChannel
	{
		public Color clearColor = Color.white;
		public ColorChunk[] chunks;
		int divX, divY, numColumns, numRows;

		public ColorChannel(int width, int height, int divX, int divY)
		{
			this.divX = divX; this.divY = divY;
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
			chunks = new ColorChunk[numColumns * numRows];
			for (int i = 0; i < chunks.Length; i++) chunks[i] = new ColorChunk();
		}
		public bool IsEmpty { get { foreach (ColorChunk c in chunks) if (c.colors.Length > 0) return false; return true; } }
		public ColorChunk GetChunk(int x, int y) { return x < 0 || y < 0 || x >= numColumns || y >= numRows ? null : chunks[y * numColumns + x]; }
	}

	public static class BuilderUtil
	{
		// Tile loop bounds for a chunk: the loops run from the start value by the step until they reach the end value.
		public static void GetLoopOrder(tk2dTileMapData.SortMethod sortMethod, int w, int h, out int x0, out int x1, out int dX, out int y0, out int y1, out int dY)
		{
			bool right = sortMethod == tk2dTileMapData.SortMethod.BottomRight || sortMethod == tk2dTileMapData.SortMethod.TopRight;
			bool top = sortMethod == tk2dTileMapData.SortMethod.TopLeft || sortMethod == tk2dTileMapData.SortMethod.TopRight;
			x0 = right ? w - 1 : 0; x1 = right ? -1 : w; dX = right ? -1 : 1;
			y0 = top ? h - 1 : 0; y1 = top ? -1 : h; dY = top ? -1 : 1;
		}
	}
}
