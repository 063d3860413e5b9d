// Stand-in for the engine's rendering types (Renderer, Mesh, Material, Shader, textures, Graphics): state only, nothing is drawn (a plain replacement, see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool enabledFlag = true, visible, instanced;
		int lastTick = -10;
		Material[] mats;
		public bool castShadows = true, receiveShadows = true;

		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }

		// A renderer made without a material has the engine's blank default one.
		Material[] Shared { get { return mats ?? (mats = new[] { new Material("Default-Material") }); } }
		public Material sharedMaterial
		{
			get { return Shared.Length > 0 ? Shared[0] : null; }
			set { Material[] m = (Material[])Shared.Clone(); if (m.Length == 0) m = new Material[1]; m[0] = value; mats = m; instanced = false; }
		}
		// The first get gives this renderer its own copy of its materials, as the engine does.
		public Material material
		{
			get { MakeInstances(); return Shared.Length > 0 ? Shared[0] : null; }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { MakeInstances(); return (Material[])Shared.Clone(); }
			set { mats = (Material[])value.Clone(); instanced = false; }
		}
		void MakeInstances()
		{
			if (instanced) return;
			Material[] m = (Material[])Shared.Clone();
			for (int i = 0; i < m.Length; i++) if (m[i] != null) m[i] = new Material(m[i]) { name = m[i].name + " (Instance)" };
			mats = m;
			instanced = true;
		}

		// World-space box of the mesh or text shown (a point at the object when there is none).
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Mesh mesh = mf == null ? null : mf.sharedMesh;
				TextMesh tm = mesh == null ? GetComponent<TextMesh>() : null;
				if (mesh == null && tm == null) return new Bounds(transform.position, Vector3.zero);
				Bounds lb = mesh != null ? mesh.bounds : tm.LocalBounds();
				Bounds b = new Bounds(transform.TransformPoint(lb.center), Vector3.zero);
				Vector3 h = lb.extents;
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(lb.center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z)));
				return b;
			}
		}

		internal override void EngineCloned(Component source) { mats = mats == null ? null : (Material[])mats.Clone(); instanced = false; visible = false; }

		// Visibility against the main camera: OnBecameVisible / OnBecameInvisible on change.
		internal override void EngineTick()
		{
			// Only the main camera counts here, unlike Unity, where any camera, the Scene view
			// included, can make a renderer visible.
			bool was = visible && lastTick == Time.frameCount - 1;
			lastTick = Time.frameCount;
			Camera cam = Camera.MainForTick();
			visible = enabledFlag && cam != null && cam.Renders(this);
			if (visible && !was) Engine.Event(gameObject, "OnBecameVisible", null);
			else if (!visible && was) Engine.Event(gameObject, "OnBecameInvisible", null);
		}
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		Mesh shared;
		bool instanced;
		public Mesh sharedMesh { get { return shared; } set { shared = value; instanced = false; } }
		// The first get gives this filter its own copy of the mesh.
		public Mesh mesh
		{
			get
			{
				if (shared == null) { shared = new Mesh(); instanced = true; }
				if (!instanced) { shared = (Mesh)Object.Instantiate(shared); shared.name = shared.name.Replace("(Clone)", "") + " Instance"; instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
		internal override void EngineCloned(Component source) { instanced = false; }
	}

	// Arrays are copied in and out, as the engine does, so clones never share them.
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		int[][] subs = { new int[0] };
		public Bounds bounds;

		public Mesh() { name = ""; }
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = (Color[])value.Clone(); } }
		/// <summary>
		/// Setting triangles leaves bounds as they were, unlike Unity, which recalculates the
		/// bounding volume when triangles are assigned.
		/// </summary>
		public int[] triangles { get { return subs.SelectMany(s => s).ToArray(); } set { subs = new[] { (int[])value.Clone() }; } }
		public int subMeshCount
		{
			get { return subs.Length; }
			set { int[][] n = new int[Math.Max(value, 0)][]; for (int i = 0; i < n.Length; i++) n[i] = i < subs.Length ? subs[i] : new int[0]; subs = n; }
		}
		/// <summary>
		/// Unlike Unity, whose SetTriangles recalculates bounds by default and rejects a submesh
		/// index past subMeshCount with an error, this stub leaves bounds alone and adds submeshes
		/// up to the index.
		/// </summary>
		public void SetTriangles(int[] tris, int submesh)
		{
			if (submesh >= subs.Length) subMeshCount = submesh + 1;
			int[][] n = (int[][])subs.Clone();
			n[submesh] = (int[])tris.Clone();
			subs = n;
		}
		public void Clear()
		{
			verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; cols = new Color[0];
			subs = new[] { new int[0] };
			bounds = new Bounds();
		}
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(verts[0], Vector3.zero);
			foreach (Vector3 v in verts) b.Encapsulate(v);
			bounds = b;
		}
		// Each vertex gets the normalized sum of the normals of the triangles that use it.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			foreach (int[] tris in subs)
				for (int i = 0; i + 2 < tris.Length; i += 3)
				{
					Vector3 a = verts[tris[i]], b = verts[tris[i + 1]], c = verts[tris[i + 2]];
					Vector3 f = Vector3.Cross(b - a, c - a);
					n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}
	}

	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> known = new Dictionary<string, Shader>();
		Shader() { }
		// The same name always gives the same shader object.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			// Any name gives a shader here, unlike Unity, where Find returns null for a shader
			// that does not exist.
			if (!known.TryGetValue(name, out Shader s)) known[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> props = new Dictionary<string, object>();
		object propsOwner;
		public Shader shader;
		int queue = -1;

		Material() { }
		internal Material(string name) { this.name = name; shader = Shader.Find("Diffuse"); }
		public Material(Shader shader) { this.shader = shader; name = ""; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; queue = source.queue;
			props = new Dictionary<string, object>(source.props); propsOwner = this;
		}
		// A copy made by Instantiate shares the table until its first write.
		void Set(string key, object value)
		{
			if (!ReferenceEquals(propsOwner, this)) { props = new Dictionary<string, object>(props); propsOwner = this; }
			props[key] = value;
		}

		T Get<T>(string key, T fallback) { return props.TryGetValue(key, out object v) && v is T t ? t : fallback; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		// The shader's queue unless one was set (2000, the geometry queue, for the stand-in's shaders).
		public int renderQueue { get { return queue >= 0 ? queue : 2000; } set { queue = value; } }

		public void SetFloat(string name, float value) { Set(name, value); }
		public float GetFloat(string name) { return Get(name, 0f); }
		public void SetColor(string name, Color value) { Set(name, value); }
		public Color GetColor(string name) { return Get(name, Color.white); }
		public void SetVector(string name, Vector4 value) { Set(name, value); }
		public void SetTexture(string name, Texture value) { Set(name, value); }
		Texture GetTexture(string name) { return Get<Texture>(name, null); }
		public void SetTextureOffset(string name, Vector2 value) { Set(name + "_ST.offset", value); }
		Vector2 GetTextureOffset(string name) { return Get(name + "_ST.offset", Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { Set(name + "_ST.scale", value); }
		Vector2 GetTextureScale(string name) { return Get(name + "_ST.scale", new Vector2(1f, 1f)); }
	}

	public class Texture : Object
	{
		// A placeholder texture is 1 x 1.
		public int width { get; internal set; } = 1;
		public int height { get; internal set; } = 1;
	}

	public class Texture2D : Texture
	{
		Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; name = ""; }

		// A real PNG of the blank texture (RGBA, 8 bits a channel, transparent black).
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++)
				{
					z.WriteByte(0);
					z.Write(new byte[width * 4], 0, width * 4);
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, width); BigEndian(header, 4, height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] len = new byte[4], crc = new byte[4];
			BigEndian(len, 0, data.Length);
			byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			BigEndian(crc, 0, (int)Crc32(body));
			s.Write(len, 0, 4); s.Write(body, 0, body.Length); s.Write(crc, 0, 4);
		}
		static uint Crc32(byte[] data)
		{
			uint c = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				c ^= b;
				for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
			}
			return c ^ 0xFFFFFFFF;
		}
	}

	public class RenderTexture : Texture
	{
		public int depth;
		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; name = ""; }
		// Nothing is drawn, so there are no contents to release.
		public void Release() { }
	}

	public static class Graphics
	{
		// Nothing is drawn.
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		/// <summary>
		/// These draw nothing, unlike Unity, which draws them in the Scene view.
		/// </summary>
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
	}
}
