using UnityEngine;
using System.Collections.Generic;

namespace tk2dRuntime.TileMap
{

/// <summary>
/// Builds chunk render meshes with one submesh per material actually used.
/// </summary>
public static class RenderMeshBuilder
{
	// This needs optimizing

	// Multiples are done in cache-order for better performance
	// chunk is 1 column by 1 row of tile data
	public static void BuildForChunk(tk2dTileMap tileMap, SpriteChunk chunk, ColorChunk colorChunk, bool useColor, bool skipPrefabs, 
										int baseX, int baseY)
	{
		
		// Vertices, colours and uvs are appended together, one entry per definition position, so
		// their indices stay aligned.
		List<Vector3> vList = new List<Vector3>();
		List<Color> cList = new List<Color>();
		List<Vector2> uvList = new List<Vector2>();
		
		int[] spriteIds = chunk.spriteIds;
		Vector3 tileSize = tileMap.data.tileSize;
		
		int numSprites = tileMap.SpriteCollectionInst.spriteDefinitions.Length;
		
		bool maintainColors = tileMap.ColorChannel != null;
		Object[] tilePrefabs = tileMap.data.tilePrefabs;

		// Fallback colour is the colour channel's clearColor when colours are used and the channel
		// exists, otherwise white.
		Color32 color = (Color32)((useColor && maintainColors)?tileMap.ColorChannel.clearColor:Color.white);
		
		// force deactivate color if colorChunk is empty
		if (colorChunk == null || colorChunk.colors.Length == 0)
			useColor = false;
		
		// Loops stop when the counter equals the end value, so ranges may run in either direction
		// with dX or dY as the step.
		int loopY0, loopY1, loopX0, loopX1, dX, dY;
		BuilderUtil.GetLoopOrder(tileMap.data.sortMethod, tileMap.partitionSizeX, tileMap.partitionSizeY,
								 out loopX0, out loopX1, out dX, out loopY0, out loopY1, out dY);

		float tileOffsetX = 0.0f;
		float tileOffsetY = 0.0f;
		tileMap.data.GetTileOffset(out tileOffsetX, out tileOffsetY);

		List<int>[] indicesLists = new List<int>[tileMap.SpriteCollectionInst.materials.Length];
		for (int i = 0; i < indicesLists.Length; ++i)
		{
			indicesLists[i] = new List<int>();
		}

		// Colours sit on tile corners, so a colour row has one more entry than there are tiles;
		// for example, partitionSizeX 32 gives rows of 33.
		int colorRowLength = tileMap.partitionSizeX + 1;
		
		for (int y = loopY0; y != loopY1; y += dY)
		{	
			float xOffsetTiled = (baseY + y) % 2 * tileOffsetX;
			for (int x = loopX0; x != loopX1; x += dX)
			{
				int spriteId = spriteIds[y * tileMap.partitionSizeX + x];
				Vector3 tileOffset = new Vector3(tileSize.x * (x + xOffsetTiled), 
												 tileSize.y * y, 
												 0.0f);
				
				// skip empty tiles
				if (spriteId < 0 || spriteId >= numSprites)
					continue;
				if (skipPrefabs && tilePrefabs[spriteId])
					continue;
				
				tk2dSpriteDefinition def = tileMap.SpriteCollectionInst.spriteDefinitions[spriteId];
				
				int offsetIndex = vList.Count;				
		
				for (int i = 0; i < def.positions.Length; ++i)
				{
					// Look at the tile offset (in local corner space), divide it by tile size to get the normalized tile position
					// Then place that in [(-0.5, 0.5), (-0.5, 0.5)] to be compatible for Lerping
					if (useColor) {
						Color color00 = (Color)colorChunk.colors[(y + 0) * colorRowLength + (x + 0)];
						Color color10 = (Color)colorChunk.colors[(y + 0) * colorRowLength + (x + 1)];
						Color color01 = (Color)colorChunk.colors[(y + 1) * colorRowLength + (x + 0)];
						Color color11 = (Color)colorChunk.colors[(y + 1) * colorRowLength + (x + 1)];

						// Bilinear blend of the four corner colours. With a tile 1 wide, a
						// position 0.5 left of untrimmedBoundsData[0] gives lerpX 0 (left
						// corners), and one 0.5 right gives 1.
						Vector3 localCornerOffset = def.positions[i] - def.untrimmedBoundsData[0];
						Vector3 lookupOffset = localCornerOffset + tileMap.data.tileSize * 0.5f;
						float lerpX = Mathf.Clamp01(lookupOffset.x / tileMap.data.tileSize.x);
						float lerpY = Mathf.Clamp01(lookupOffset.y / tileMap.data.tileSize.y);

						Color finalColor      = Color.Lerp(Color.Lerp(color00, color10, lerpX),
															Color.Lerp(color01, color11, lerpX),
															lerpY);
						cList.Add(finalColor);
					}
					else {
						cList.Add((Color)color);
					}
					
					vList.Add(tileOffset + def.positions[i]);
					
					uvList.Add(def.uvs[i]);
				}
				
				// Triangles are grouped by material so each material becomes one submesh.
				List<int> srcIndices = indicesLists[def.materialId];
				for (int i = 0; i < def.indices.Length; ++i)
			   		srcIndices.Add(offsetIndex + def.indices[i]);
			}
		} // foreach row

		if (chunk.mesh == null)
			chunk.mesh = tileMap.GetOrCreateMesh();
		chunk.mesh.vertices = vList.ToArray();
		chunk.mesh.uv = uvList.ToArray();
		chunk.mesh.colors = cList.ToArray();
			
		List<Material> usedMaterials = new List<Material>();
		
		int numMaterials = 0;
		int subMeshCount = 0;
		// Empty material lists are skipped. This loop and the next walk indicesLists in the same
		// order, so usedMaterials lines up with submesh numbers.
		foreach (List<int> l in indicesLists)
		{
			if (l.Count > 0) 
			{
				usedMaterials.Add(tileMap.SpriteCollectionInst.materials[numMaterials]);
				++subMeshCount;
			}
			++numMaterials;
		}
		
		// If no triangles were emitted, the submesh count and materials are left as they were.
		if (subMeshCount > 0)
		{
			chunk.mesh.subMeshCount = subMeshCount;
			chunk.gameObject.renderer.materials = usedMaterials.ToArray();
			
			int subMesh = 0;
			foreach (List<int> l in indicesLists)
			{
				if (l.Count > 0)
				{
					chunk.mesh.SetTriangles(l.ToArray(), subMesh);
					subMesh++;
				}
			}
		}	
		
		chunk.mesh.RecalculateBounds();
		if(tileMap.serializeRenderData ){
			chunk.mesh.RecalculateNormals();
		}	

		// Assign mesh
		MeshFilter meshFilter = chunk.gameObject.GetComponent<MeshFilter>();
		meshFilter.sharedMesh = chunk.mesh;
	}



	public static void Build(tk2dTileMap tileMap, bool editMode, bool forceBuild)
	{
		// Outside edit mode, prefab tiles get no quad.
		bool skipPrefabs = !editMode;

		bool onlyDirty = !forceBuild;
		int numLayers = tileMap.data.NumLayers;
		
		// Const cache
		for (int layer = 0; layer < numLayers; ++layer)
		{
			Layer layerRef = tileMap.Layers[layer];
			if (layerRef.IsEmpty)
				continue;

			LayerInfo layerInfoRef = tileMap.data.Layers[layer];
			
			// BuildForChunk also turns colour off when the chunk's colour data is missing or
			// empty.
			bool useColor = !tileMap.ColorChannel.IsEmpty && tileMap.data.Layers[layer].useColor;
			
			for (int y = 0; y < layerRef.numRows; ++y)
			{
				int baseY = y * layerRef.divY;
				for (int x = 0; x < layerRef.numColumns; ++x)
				{
					int baseX = x * layerRef.divX;
					SpriteChunk spriteChunk = layerRef.GetChunk(x, y);

					// Force builds are only used when switching between game/edit mode
					// with editor data enabled.
					// Otherwise, we can be sure that the mesh is always built properly.
					// Don't skip prefabs in those cases, we need to regenerate the meshes.
					ColorChunk colorChunk = tileMap.ColorChannel.GetChunk(x, y);
					bool colorDirty = colorChunk != null?colorChunk.Dirty:false;
					
					// A chunk is rebuilt when forced, or when its sprite or colour chunk is dirty.
					if (onlyDirty && !colorDirty && !spriteChunk.Dirty)
						continue;
					
					// The mesh is cleared before the empty check, so a chunk that became empty
					// loses its old geometry.
					if (spriteChunk.mesh != null)
						spriteChunk.mesh.Clear();
					
					if (spriteChunk.IsEmpty)
						continue;
					
					// In play mode, layers with skipMeshGeneration keep only the cleared mesh.
					if (editMode || (!editMode && !layerInfoRef.skipMeshGeneration))
						BuildForChunk(tileMap, spriteChunk, colorChunk, useColor, skipPrefabs, baseX, baseY);
					
					// the mesh may be null here, since we need to treat it as
					// a completely empty layer
					if (spriteChunk.mesh != null)
						tileMap.TouchMesh(spriteChunk.mesh);
				}
			}
		}	// foreach layer
		
	}
	

}
}
