// Stand-in for the engine's Camera: view math, Camera.main, render-time script calls and mouse events (a plain replacement, see README).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Only Skybox and SolidColor are declared here; Unity's CameraClearFlags also has Depth and
	/// Nothing.
	/// </summary>
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		float? aspectSet;
		internal Shader replacementShader;
		internal string replacementTag;

		// The enabled camera on an active object tagged MainCamera.
		public static Camera main { get { return FindMain(); } }
		// The camera rendering right now (during OnPreRender, OnWillRenderObject, OnRenderImage), else null.
		public static Camera current { get; private set; }

		static Camera FindMain()
		{
			foreach (GameObject go in Engine.Live())
				if (go.tag == "MainCamera" && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Camera cam && cam.enabled && !cam.destroyed) return cam;
			return null;
		}
		static Camera tickMain;
		static int tickFrame = -1;
		internal static Camera MainForTick()
		{
			if (tickFrame != Time.frameCount) { tickFrame = Time.frameCount; tickMain = FindMain(); }
			return tickMain;
		}

		float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public Rect pixelRect { get { return new Rect(rect.x * TargetWidth, rect.y * TargetHeight, rect.width * TargetWidth, rect.height * TargetHeight); } }
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect
		{
			get { return aspectSet ?? (pixelHeight > 0f ? pixelWidth / pixelHeight : 1f); }
			set { aspectSet = value; }
		}

		// Half the view's height and width at distance z in front of the camera.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * Math.PI / 360.0); }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = HalfHeight(v.z);
			Vector3 local = new Vector3((v.x * 2f - 1f) * hh * aspect, (v.y * 2f - 1f) * hh, v.z);
			return transform.position + transform.rotation * local;
		}
		/// <summary>
		/// Private in this stub, as are ScreenToViewportPoint and ViewportToScreenPoint below;
		/// Unity's Camera exposes all three as public methods.
		/// </summary>
		Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = HalfHeight(local.z);
			if (Mathf.Abs(hh) < 1e-12f) hh = 1e-12f;
			return new Vector3((local.x / (hh * aspect) + 1f) * 0.5f, (local.y / hh + 1f) * 0.5f, local.z);
		}
		Vector3 ScreenToViewportPoint(Vector3 s)
		{
			Rect r = pixelRect;
			return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z);
		}
		Vector3 ViewportToScreenPoint(Vector3 v)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		// From the near plane: along the view for an orthographic camera, away from the eye otherwise.
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 v = ScreenToViewportPoint(s);
			Vector3 origin = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}

		// Whether a renderer falls in this camera's view (its box against the view volume) and culling mask.
		internal bool Renders(Renderer r)
		{
			if ((cullingMask & (1 << r.gameObject.layer)) == 0) return false;
			Bounds b = r.bounds;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue, minZ = float.MaxValue, maxZ = float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z);
				Vector3 v = WorldToViewportPoint(corner);
				minZ = Mathf.Min(minZ, v.z); maxZ = Mathf.Max(maxZ, v.z);
				if (!orthographic && v.z < nearClipPlane) continue;
				minX = Mathf.Min(minX, v.x); maxX = Mathf.Max(maxX, v.x); minY = Mathf.Min(minY, v.y); maxY = Mathf.Max(maxY, v.y);
			}
			if (maxZ < nearClipPlane || minZ > farClipPlane) return false;
			return maxX >= 0f && minX <= 1f && maxY >= 0f && minY <= 1f;
		}

		public void CopyFrom(Camera other)
		{
			orthographic = other.orthographic; orthographicSize = other.orthographicSize; fieldOfView = other.fieldOfView;
			nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane; depth = other.depth; cullingMask = other.cullingMask;
			backgroundColor = other.backgroundColor; clearFlags = other.clearFlags; targetTexture = other.targetTexture; rect = other.rect;
			aspectSet = other.aspectSet;
			transform.position = other.transform.position; transform.rotation = other.transform.rotation;
		}
		public void SetReplacementShader(Shader shader, string replacementTag) { replacementShader = shader; this.replacementTag = replacementTag; }
		// Rendering by hand: the target counts as written, and the renderers it sees get OnWillRenderObject.
		public void Render()
		{
			Camera before = current;
			current = this;
			try { WillRender(); }
			finally { current = before; }
		}
		void WillRender()
		{
			foreach (Renderer r in Object.FindObjectsOfType<Renderer>())
				if (r.enabled && Renders(r)) Engine.Event(r.gameObject, "OnWillRenderObject", null);
		}

		// Each frame an enabled camera "renders": OnPreRender, OnWillRenderObject, the image effects' OnRenderImage chain, OnPostRender.
		internal override void EngineTick()
		{
			if (!enabled) return;
			current = this;
			try
			{
				Engine.Event(gameObject, "OnPreRender", null);
				WillRender();
				var effects = gameObject.components.OfType<MonoBehaviour>().Where(m => m.enabled && m.awoken && !m.destroyed)
					.Select(m => (m, method: RenderImageMethod(m.GetType()))).Where(e => e.method != null).ToList();
				// Nothing is drawn into the first effect's source here, while Unity hands the
				// first OnRenderImage the image the camera rendered.
				RenderTexture source = effects.Count == 0 ? null : new RenderTexture((int)pixelWidth, (int)pixelHeight, 24);
				for (int i = 0; i < effects.Count; i++)
				{
					RenderTexture dest = i == effects.Count - 1 ? targetTexture : new RenderTexture((int)pixelWidth, (int)pixelHeight, 0);
					try { effects[i].method.Invoke(effects[i].m, new object[] { source, dest }); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
					source = dest;
				}
				Engine.Event(gameObject, "OnPostRender", null);
			}
			finally { current = null; }
		}
		static MethodInfo RenderImageMethod(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
				if (m != null) return m;
			}
			return null;
		}

		// ---- mouse events: called once a frame by the loop ----
		static GameObject hovered, pressed;
		// For Engine.Reset: forgets the mouse state and the frame's main camera.
		internal static void Reset() { hovered = pressed = null; tickMain = null; tickFrame = -1; }
		internal static void SendMouseEvents()
		{
			Camera cam = main;
			GameObject hit = null;
			Vector3 mouse = Input.mousePosition;
			Rect area = cam == null ? new Rect() : cam.pixelRect;
			if (cam != null && mouse.x >= area.xMin && mouse.x < area.xMax && mouse.y >= area.yMin && mouse.y < area.yMax)
			{
				Ray ray = cam.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out RaycastHit info, cam.farClipPlane - cam.nearClipPlane, cam.cullingMask & Physics.DefaultRaycastLayers))
					hit = info.collider.gameObject;
			}
			if (Input.GetMouseButtonDown(0))
			{
				pressed = hit;
				if (hit != null) Engine.Event(hit, "OnMouseDown", null);
			}
			else if (Input.GetMouseButtonUp(0))
			{
				if (pressed != null)
				{
					if (pressed == hit) Engine.Event(pressed, "OnMouseUpAsButton", null);
					Engine.Event(pressed, "OnMouseUp", null);
				}
				pressed = null;
			}
			else if (pressed != null && Input.GetMouseButton(0)) Engine.Event(pressed, "OnMouseDrag", null);

			if (hit != null && hit == hovered) Engine.Event(hit, "OnMouseOver", null);
			else
			{
				if (hovered != null) Engine.Event(hovered, "OnMouseExit", null);
				if (hit != null) { Engine.Event(hit, "OnMouseEnter", null); Engine.Event(hit, "OnMouseOver", null); }
			}
			hovered = hit;
		}
	}
}
