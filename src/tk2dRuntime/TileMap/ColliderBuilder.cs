using UnityEngine;
using System.Collections.Generic;

namespace tk2dRuntime.TileMap
{
	/// <summary>
	/// Builds MeshCollider data for tile map chunks from the collider shapes in the sprite
	/// definitions.
	/// </summary>
	public static class ColliderBuilder
	{
		/// <summary>
		/// When forceBuild is false, only dirty chunks are rebuilt. Layers without generateCollider
		/// and empty chunks are skipped, so any collider they already have is left untouched.
		/// </summary>
		public static void Build(tk2dTileMap tileMap, bool forceBuild)
		{
			bool onlyDirty = !forceBuild;

			int numLayers = tileMap.Layers.Length;
			for (int layer = 0; layer < numLayers; ++layer)
			{
				Layer layerRef = tileMap.Layers[layer];
				if (layerRef.IsEmpty || tileMap.data.Layers[layer].generateCollider == false)
					continue;
				for (int y = 0; y < layerRef.numRows; ++y)
				{
					// baseY and baseX are the chunk's first row and column in map space; the row
					// parity for offset rows is taken from these.
					int baseY = y * layerRef.divY;
					for (int x = 0; x < layerRef.numColumns; ++x)
					{
						int baseX = x * layerRef.divX;
						SpriteChunk chunk = layerRef.GetChunk(x, y);
						if (onlyDirty && !chunk.Dirty)
							continue;
			   			if (chunk.IsEmpty)
							continue;
						BuildForChunk(tileMap, chunk, baseX, baseY);
					}
				}
			}	// foreach layer
		}

		public static void BuildForChunk(tk2dTileMap tileMap, SpriteChunk chunk, int baseX, int baseY)
		{
			Vector3[] vertices;
			int[] indices;
			
			BuildLocalMeshForChunk(tileMap, chunk, baseX, baseY, out vertices, out indices);
			
			// Welding and face removal run only when there are more than two triangles. The guard
			// also ensures WeldVertices never gets an empty vertex array, since it reads element
			// 0.
			if (indices.Length > 6) {
				vertices = WeldVertices(vertices, ref indices);
				indices = RemoveDuplicateFaces(indices);
			}
			
			if (vertices.Length > 0)
			{
				// Destroy previous instance in case it isn't getting reused
				// (eg. cooking a mesh no longer marked for cooking, or maybe changing layers)
				if (chunk.colliderMesh != null)
				{
					Object.DestroyImmediate(chunk.colliderMesh);
					chunk.colliderMesh = null;
				}
				
				// Grab MeshCollider component from chunk gameObject
				if (chunk.meshCollider == null)
				{
					chunk.meshCollider = chunk.gameObject.GetComponent<MeshCollider>();
					if (chunk.meshCollider == null)
					{
						chunk.meshCollider = chunk.gameObject.AddComponent<MeshCollider>();
					}
				}
					
				// Assign new mesh
				chunk.colliderMesh = tileMap.GetOrCreateMesh();
				chunk.colliderMesh.vertices = vertices;
				chunk.colliderMesh.triangles = indices;
				chunk.colliderMesh.RecalculateBounds();
				
				if (tileMap.serializeRenderData) {
					chunk.mesh.RecalculateNormals();
				}
				
				// Assign mesh to collider
				chunk.meshCollider.sharedMesh = chunk.colliderMesh;
			}
			else {
				// No vertices means no tile in the chunk produced a collider shape.
				chunk.DestroyColliderData( tileMap );
			}			
		}

		// Multiples are done in cache-order for better performance
		// chunk is 1 column by 1 row of tile data
		// Creates a mesh with all the collider quads/vertices for a SpriteChunk
		static void BuildLocalMeshForChunk(tk2dTileMap tileMap, SpriteChunk chunk, int baseX, int baseY,
			out Vector3[] vertices, out int[] indices)
		{
			List<Vector3> vList = new List<Vector3>();
			List<int> iList = new List<int>();
			
			int numSprites = tileMap.SpriteCollectionInst.spriteDefinitions.Length;
			Vector3 tileSize = tileMap.data.tileSize;

			Object[] tilePrefabs = tileMap.data.tilePrefabs;

			float tileOffsetX = 0.0f;
			float tileOffsetY = 0.0f;
			tileMap.data.GetTileOffset(out tileOffsetX, out tileOffsetY);


			// loop through, by row, then column, so memory is accessed sequentially (cache breaking otherwise)
			int[] spriteIds = chunk.spriteIds;
			for (int y = 0; y < tileMap.partitionSizeY; ++y)
			{
				// Odd map rows are shifted by tileOffsetX tiles. For example, with tileOffsetX
				// 0.5, row 3 gives 0.5, so column 2 sits at tileSize.x * 2.5.
				float xOffsetTiled = (baseY + y) % 2 * tileOffsetX;
				for (int x = 0; x < tileMap.partitionSizeX; ++x)
				{
					// spriteIds is row-major with partitionSizeX entries per row.
					int spriteId = spriteIds[y * tileMap.partitionSizeX + x];
					Vector3 tileOffset = new Vector3(tileSize.x * (x + xOffsetTiled),
													 tileSize.y * y,
													 0.0f);

					// skip empty tiles and reject stuff that's out of range
					if (spriteId < 0 || spriteId >= numSprites)
						continue;

					// if we skip prefabs, we assume someone's gonna override them to generate colliders
					if (tilePrefabs[spriteId])
						continue;

					tk2dSpriteDefinition def = tileMap.SpriteCollectionInst.spriteDefinitions[spriteId];

					// Definition indices are local to the definition, so they are rebased by the
					// number of vertices already added.
					int offsetIndex = vList.Count;
					
					if (def.colliderType == tk2dSpriteDefinition.ColliderType.Box)
					{
						// A box collider is stored as a centre and half extents. For example,
						// centre (0.5,0.5,0) with extents (0.5,0.5,0.2) gives min (0,0,-0.2) and
						// max (1,1,0.2).
						Vector3 center = def.colliderVertices[0] + tileOffset;
						Vector3 extents = def.colliderVertices[1];
						Vector3 min = center - extents;
						Vector3 max = center + extents;
						
						// create a box out of the x/y values
						vList.Add(new Vector3(min.x, min.y, min.z));
						vList.Add(new Vector3(min.x, min.y, max.z));
						vList.Add(new Vector3(max.x, min.y, min.z));
						vList.Add(new Vector3(max.x, min.y, max.z));
						
						vList.Add(new Vector3(min.x, max.y, min.z));
						vList.Add(new Vector3(min.x, max.y, max.z));
						vList.Add(new Vector3(max.x, max.y, min.z));
						vList.Add(new Vector3(max.x, max.y, max.z));
						
						// Only the four sides facing along x and y are emitted; the faces in the
						// min.z and max.z planes are not.
						int[] chunkIndices = new int[] {
							2, 1, 0, 3, 1, 2, // bottom
							4, 5, 6, 6, 5, 7, // top
							6, 7, 3, 6, 3, 2, // left
							1, 5, 4, 0, 1, 4, // right						
						};
						for (int i = 0; i < chunkIndices.Length; ++i)
							iList.Add(offsetIndex + chunkIndices[i]);
					}
					else if (def.colliderType == tk2dSpriteDefinition.ColliderType.Mesh)
					{
						// copy colliderVertices and raise to the tile height
						for (int i = 0; i < def.colliderVertices.Length; ++i)
						{
							Vector3 tc = def.colliderVertices[i] + tileOffset;
							vList.Add(tc);
						}
						// Only the forward index set of a mesh collider is used.
						int[] defIndices = def.colliderIndicesFwd;
						for (int i = 0; i < defIndices.Length; ++i)
					   		iList.Add(offsetIndex + defIndices[i]);
					}
					
				} // foreach column
			} // foreach row
			
			vertices = vList.ToArray();
			indices = iList.ToArray();
		}

		/// <summary>
		/// World-unit tolerance per axis; for example, x values 1.004 and 1.0 count as equal.
		/// </summary>
		const float c_weldEpsilon = 0.01f;
		
		/// <summary>
		/// Orders vertices by x, then y, then z, treating differences of at most c_weldEpsilon as
		/// equal.
		/// </summary>
		private static int CompareWeldVertices( Vector3 a, Vector3 b )
		{
			float dx = a.x - b.x;
			if( Mathf.Abs( dx ) > c_weldEpsilon ) return (int)Mathf.Sign( dx );
			float dy = a.y - b.y;
			if( Mathf.Abs( dy ) > c_weldEpsilon ) return (int)Mathf.Sign( dy );
			float dz = a.z - b.z;
			if( Mathf.Abs( dz ) > c_weldEpsilon ) return (int)Mathf.Sign( dz );
			return 0;
		}	
		
		/// <summary>
		/// Returns the merged vertex array and rewrites indices in place to point into it. Each
		/// merged vertex keeps the position of the first vertex of its sorted run.
		/// </summary>
		static Vector3[] WeldVertices( Vector3[] vertices, ref int[] indices )
		{
			// Sort vertex indices by their positions so that equal ones are next to each other in the list
			int[] sortedVertexIndices = new int[vertices.Length];
			for( int i = 0; i < vertices.Length; ++i ) sortedVertexIndices[i] = i;
			System.Array.Sort( sortedVertexIndices, ( int a, int b ) => { return CompareWeldVertices( vertices[a], vertices[b] ); } );

			// Find which vertices to merge and create a vertex lookup
			List<Vector3> newVertices = new List<Vector3>();
			int[] vertexLookup = new int[vertices.Length];
			Vector3 previousPos = vertices[sortedVertexIndices[0]];
			newVertices.Add( previousPos );
			vertexLookup[sortedVertexIndices[0]] = newVertices.Count - 1;
			for( int i = 1; i < sortedVertexIndices.Length; ++i )
			{
				// Store a copy of the first of each vertex stack, ignore following duplicates
				Vector3 newPos = vertices[sortedVertexIndices[i]];
				// Each vertex is compared with the last kept vertex, not with its neighbour. For
				// example, x values 0, 0.008 and 0.016 give two vertices: 0.008 merges into 0, but
				// 0.016 is more than 0.01 from 0.
				if( CompareWeldVertices( newPos, previousPos ) != 0 )
				{
					previousPos = newPos;
					newVertices.Add( previousPos );
					vertexLookup[sortedVertexIndices[i]] = newVertices.Count - 1; // store index of new vertex
				}
				// Duplicates map to the most recently kept vertex.
				vertexLookup[sortedVertexIndices[i]] = newVertices.Count - 1; // store index of new vertex
			}

			// Change each face to use merged vertex indices
			for( int c = 0; c < indices.Length; ++c  )
				indices[c] = vertexLookup[indices[c]];
			
			return newVertices.ToArray();
		}
		
		
		/// <summary>
		/// Compares two faces' three indices lexicographically, starting at the given offsets.
		/// </summary>
		private static int CompareDuplicateFaces( int[] indices, int face0index, int face1index )
		{
			for( int i = 0; i < 3; ++i )
			{
				int result = indices[face0index + i] - indices[face1index + i];
				if( result != 0 ) return result;
			}
			
			return 0;
		}
		
		/// <summary>
		/// Faces with the same three vertices count as duplicates whatever their winding. When two
		/// equal faces are adjacent after sorting, both are dropped. A side shared by two touching
		/// tile boxes therefore disappears after welding, and of three equal faces only the third
		/// is kept.
		/// </summary>
		static int[] RemoveDuplicateFaces( int[] indices )
		{
			// Sort the triangle vertices indices per-face
			int[] sortedFaceIndices = new int[indices.Length];
			// Sorting each face's indices makes winding irrelevant to the comparison; for example,
			// (5,2,9) and (9,5,2) both become (2,5,9).
			for( int i = 0; i < indices.Length; i += 3 )
			{
				int[] face = { indices[i], indices[i+1], indices[i+2] };
				System.Array.Sort( face );
				sortedFaceIndices[i] = face[0];
				sortedFaceIndices[i+1] = face[1];
				sortedFaceIndices[i+2] = face[2];
			}
			
			// Sort the faces themselves
			// Differences are replicated to the indices, so that indices[0],indices[1],indices[2] is the first face, etc
			int[] faces = new int[indices.Length / 3];
			// Each entry is the offset of a face's first index (0, 3, 6, ...), not a face number.
			for( int i = 0; i < indices.Length; i += 3 ) faces[i/3] = i;
			System.Array.Sort( faces, ( int a, int b ) => { return CompareDuplicateFaces( sortedFaceIndices, a, b ); } );

			// Create new set of trianges
			List<int> newIndices = new List<int>();
			for( int f = 0; f < faces.Length; ++f )
			{
				// Check for next face being a duplicate
				if( f != faces.Length-1 && CompareDuplicateFaces( sortedFaceIndices, faces[f], faces[f+1] ) == 0 )
				{
					++f; // skip
					continue;
				}
				
				// Output uses the original indices, so kept faces keep their winding.
				for( int i = 0; i < 3; ++i )
					newIndices.Add( indices[faces[f]+i] );
			}
			
			return newIndices.ToArray();
		}
	}
	
}
