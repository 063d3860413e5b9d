// Stand-in for 2D Toolkit's sprite classes (tk2dSprite, sprite collection and definitions): a plain replacement, see README.
using System.Collections.Generic;
using UnityEngine;

// One sprite of a collection: its quad (positions, uvs, indices), material and collider shape.
public class tk2dSpriteDefinition
{
	public enum ColliderType { Unset, None, Box, Mesh }
	public string name = "";
	// A unit quad centred on the origin unless set otherwise.
	public Vector3[] positions = { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
	public Vector2[] uvs = { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
	public int[] indices = { 0, 3, 1, 2, 3, 0 };
	public int materialId;
	// Centre and size of the sprite before trimming.
	public Vector3[] untrimmedBoundsData = { Vector3.zero, Vector3.one };
	public ColliderType colliderType = ColliderType.Unset;
	// Box: centre and half extents; Mesh: the vertices that colliderIndicesFwd index.
	public Vector3[] colliderVertices = new Vector3[0];
	public int[] colliderIndicesFwd = new int[0];
}

public class tk2dSpriteCollectionData
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Material[] materials = new Material[0];

	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++) if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) return i;
		return -1;
	}
	// A name nobody defined gets a blank unit-quad definition, added at the end.
	internal int IdFor(string name)
	{
		int id = GetSpriteIdByName(name);
		if (id >= 0) return id;
		List<tk2dSpriteDefinition> defs = new List<tk2dSpriteDefinition>(spriteDefinitions) { new tk2dSpriteDefinition { name = name } };
		spriteDefinitions = defs.ToArray();
		return spriteDefinitions.Length - 1;
	}
}

// A sprite keeps its collection, sprite id, colour and scale and shows them as a quad mesh on its MeshFilter.
[RequireComponent(typeof(MeshFilter)), RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	int _spriteId;
	Color _color = Color.white;
	Vector3 _scale = Vector3.one;
	Mesh spriteMesh;
	int meshFor, liveId;

	public int spriteId { get { return _spriteId; } set { _spriteId = value; Rebuild(); } }
	public Color color { get { return _color; } set { _color = value; Rebuild(); } }
	public Vector3 scale { get { return _scale; } set { _scale = value; Rebuild(); } }
	tk2dSpriteDefinition Definition
	{
		get { return Collection != null && _spriteId >= 0 && _spriteId < Collection.spriteDefinitions.Length ? Collection.spriteDefinitions[_spriteId] : null; }
	}

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
	public void SetSprite(string spriteName)
	{
		if (Collection == null) Collection = new tk2dSpriteCollectionData();
		spriteId = Collection.IdFor(spriteName);
	}
	internal void SetSprite(tk2dSpriteCollectionData collection, int newSpriteId)
	{
		if (collection != null) Collection = collection;
		spriteId = newSpriteId;
	}
	public void FlipX() { scale = new Vector3(-_scale.x, _scale.y, _scale.z); }

	// A copy of a live sprite (Instantiate) starts without the original's run-time state, as in the engine.
	void Awake()
	{
		if (liveId != 0 && liveId != GetInstanceID()) ResetRuntimeState();
		liveId = GetInstanceID();
		Rebuild();
	}
	internal virtual void ResetRuntimeState() { }

	// Writes the current definition, scaled and coloured, into this sprite's own mesh.
	void Rebuild()
	{
		MeshFilter filter = gameObject == null ? null : GetComponent<MeshFilter>();
		if (filter == null) return;
		if (spriteMesh == null || meshFor != GetInstanceID()) { spriteMesh = new Mesh { name = "tk2dSprite" }; meshFor = GetInstanceID(); }
		tk2dSpriteDefinition def = Definition ?? new tk2dSpriteDefinition();
		Vector3[] v = new Vector3[def.positions.Length];
		Color[] c = new Color[v.Length];
		for (int i = 0; i < v.Length; i++) { v[i] = Vector3.Scale(def.positions[i], _scale); c[i] = _color; }
		spriteMesh.Clear();
		spriteMesh.vertices = v;
		spriteMesh.uv = def.uvs;
		spriteMesh.colors = c;
		spriteMesh.triangles = def.indices;
		spriteMesh.RecalculateBounds();
		filter.sharedMesh = spriteMesh;
		Renderer r = GetComponent<Renderer>();
		if (r != null && Collection != null && def.materialId >= 0 && def.materialId < Collection.materials.Length) r.sharedMaterial = Collection.materials[def.materialId];
	}
}
