// Stand-in for the engine's player loop: life cycle, messages, coroutines, Invoke, destruction, levels and time (a plain replacement, see README).
// Engine is stand-in-only API: play/ and the tests drive the loop through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object waiting;
		internal float resumeAt;
		internal int resumeFrame;
	}
	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Every operation counts as finished from the start here; in Unity, isDone stays false
		/// until the operation completes.
		/// </summary>
		public bool isDone { get; internal set; } = true;
	}

	public static class Engine
	{
		/// <summary>
		/// Step hands this same length to Time.BeginFrame on every frame, where Unity measures each
		/// frame's real length.
		/// </summary>
		public const float FrameTime = 1f / 60f;
		static List<GameObject> all = new List<GameObject>();
		static List<Behaviour> pendingAwake = new List<Behaviour>();
		static int deferDepth;
		internal static int makingAssets;
		static List<Coroutine> coroutines = new List<Coroutine>();
		class Invocation { public MonoBehaviour owner; public string method; public float due; public float repeat; }
		static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static Dictionary<int, KeyValuePair<string, Action>> levels = new Dictionary<int, KeyValuePair<string, Action>>();
		static int pendingLevel = -1;
		static float fixedAccumulator;
		internal static bool quitRequested;
		public static event Action<int> LevelLoaded;

		public static bool QuitRequested { get { return quitRequested; } }

		// Clears every object, timer and table: each test starts from an empty engine.
		public static void Reset()
		{
			foreach (GameObject go in all.ToList()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			all.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear(); levels.Clear();
			deferDepth = 0; makingAssets = 0; pendingLevel = -1; fixedAccumulator = 0f; quitRequested = false; LevelLoaded = null;
			Time.Reset(); Input.Reset(); Resources.Reset(); Application.Reset(); Physics.Reset(); PlayerPrefs.Reset(); Debug.Errors.Clear(); Camera.Reset(); AudioListener.Reset(); AssetBundle.Reset(); GUI.Reset();
		}

		public static void AddLevel(int index, string name, Action build) { levels[index] = new KeyValuePair<string, Action>(name, build); }
		internal static int LevelIndex(string name) { foreach (var l in levels) if (l.Value.Key == name) return l.Key; Debug.LogError("Level '" + name + "' is not in the level table"); return -1; }
		internal static string LevelName(int index) { return levels.TryGetValue(index, out var l) ? l.Key : ""; }
		internal static void RequestLevel(int index) { if (index >= 0) pendingLevel = index; }
		// Loads a level at once (the start of play/ and tests); scripts' LoadLevel waits for the end of the frame.
		public static void LoadLevelNow(int index) { pendingLevel = -1; DoLoadLevel(index); }

		// Creates objects whose Awake/OnEnable wait until the whole block is built, as a scene's objects do.
		public static void Build(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { if (--deferDepth == 0) FlushAwake(); }
		}
		// Creates prefab assets: objects that stay out of the scene until instantiated.
		public static T Asset<T>(Func<T> make)
		{
			makingAssets++;
			try { return make(); } finally { makingAssets--; }
		}

		internal static IEnumerable<GameObject> Live() { return all.Where(g => !g.destroyed).ToList(); }
		internal static void Register(GameObject go) { if (!go.isAsset) all.Add(go); }

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				foreach (Type t in SafeTypes(a)) if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			throw new ArgumentException("No component type named " + name);
		}
		static Type[] SafeTypes(Assembly a) { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } }

		// ---- life cycle ----
		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (deferDepth > 0) { if (c is Behaviour b) pendingAwake.Add(b); else PendingEngine.Add(c); return; }
			Activate(c);
		}
		static List<Component> PendingEngine = new List<Component>();
		static void FlushAwake()
		{
			var engineComps = PendingEngine.ToList(); PendingEngine.Clear();
			foreach (Component c in engineComps) Activate(c);
			var list = pendingAwake.ToList(); pendingAwake.Clear();
			foreach (Behaviour b in list) Activate(b);
		}
		static void Activate(Component c)
		{
			if (c.destroyed || !c.gameObject.activeInHierarchy) return;
			Behaviour b = c as Behaviour;
			if (b == null) { c.EngineAwake(); return; }
			if (!b.awoken)
			{
				b.awoken = true;
				b.EngineAwake();
				if (b is MonoBehaviour) Call(b, "Awake", null, false, false);
			}
			if (b.enabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.onEnableCalled = true;
				if (b is MonoBehaviour) Call(b, "OnEnable", null, false, false);
			}
		}
		static void Deactivate(Behaviour b)
		{
			if (!b.onEnableCalled) return;
			b.onEnableCalled = false;
			if (b is MonoBehaviour) Call(b, "OnDisable", null, false, false);
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject.isAsset || !b.awoken || b.destroyed) return;
			if (b.enabled) Activate(b); else Deactivate(b);
		}
		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfFlag == value) return;
			List<Component> before = go.isAsset ? new List<Component>() : go.transform.GetComponentsInChildren<Component>(true).Where(c => c.gameObject.activeInHierarchy).ToList();
			go.activeSelfFlag = value;
			if (go.isAsset) return;
			if (value)
			{
				if (deferDepth > 0) { foreach (Behaviour b in go.transform.GetComponentsInChildren<Behaviour>(true)) if (!pendingAwake.Contains(b)) pendingAwake.Add(b); return; }
				foreach (Component c in go.transform.GetComponentsInChildren<Component>(false)) if (!before.Contains(c)) Activate(c);
			}
			else foreach (Component c in before) if (c is Behaviour b) Deactivate(b);
		}

		// ---- reflection calls and messages ----
		static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition() && x.GetParameters().Length == m.GetParameters().Length)) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		// Calls a method by name as the engine does; returns the Coroutine when it was an IEnumerator, or true/false for found.
		internal static object Call(Component target, string name, object arg, bool hasArg, bool asCoroutine)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo m = hasArg ? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && Accepts(x.GetParameters()[0], arg)) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0)
				: ms.FirstOrDefault(x => x.GetParameters().Length == 0) ?? ms.FirstOrDefault(x => x.GetParameters()[0].HasDefaultValue);
			if (m == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": " + (hasArg ? "no conversion from " + (arg == null ? "null" : arg.GetType().Name) : "the function requires 1 parameter"));
				return false;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new[] { hasArg ? arg : m.GetParameters()[0].DefaultValue };
			object result;
			try { result = m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (result is IEnumerator routine && target is MonoBehaviour mb) return StartCoroutine(mb, routine, name) ?? (object)true;
			return true;
		}
		static bool Accepts(ParameterInfo p, object arg)
		{
			if (arg == null) return !p.ParameterType.IsValueType;
			return p.ParameterType.IsInstanceOfType(arg);
		}
		internal static void Send(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.ToList())
			{
				if (go.destroyed || go.isAsset || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToList())
					if (c is MonoBehaviour && !c.destroyed && Call(c, name, arg, arg != null, false) != null) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}
		// Sends an engine event (OnLevelWasLoaded...) to the enabled scripts of an object; trigger and
		// collision events reach disabled scripts too, as in the engine.
		internal static void Event(GameObject go, string name, object arg, bool evenDisabled = false)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList())
				if (c is MonoBehaviour mb && (mb.enabled || evenDisabled) && mb.awoken && !mb.destroyed) Call(mb, name, arg, arg != null, false);
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = methodName, routine = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}
		static void Advance(Coroutine c)
		{
			c.waiting = null;
			while (true)
			{
				if (c.done) return;
				if (c.stack.Count == 0) { c.done = true; return; }
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
				if (!more) { c.stack.Pop(); continue; }
				object y = e.Current;
				if (y is IEnumerator sub) { c.stack.Push(sub); continue; }
				c.waiting = y;
				c.resumeFrame = Time.frameCount + 1;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}
		static bool Ready(Coroutine c, int phase)
		{
			object w = c.waiting;
			if (w is WaitForEndOfFrame) return phase == 2;
			if (w is WaitForFixedUpdate) return phase == 0;
			if (phase != 1) return false;
			if (Time.frameCount < c.resumeFrame) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is Coroutine other) return other.done;
			if (w is AsyncOperation op) return op.isDone;
			if (w is WWW www) return www.isDone;
			return true;
		}
		// phase 0: after FixedUpdate, 1: after Update, 2: end of frame.
		static void RunCoroutines(int phase)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				// A coroutine whose object is inactive is only paused here and goes on once the
				// object is active again; Unity stops it when the object is deactivated.
				if (!c.owner.gameObject.activeInHierarchy) continue;
				if (Ready(c, phase)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}
		internal static void StopCoroutines(MonoBehaviour owner, object which)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == owner && (which == null || (which is string s && c.methodName == s) || ReferenceEquals(which, c) || ReferenceEquals(which, c.routine)))
					c.done = true;
		}
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour owner, string method) { return invokes.Any(i => i.owner == owner && (method == null || i.method == method)); }
		static void RunInvokes()
		{
			foreach (Invocation i in invokes.OrderBy(x => x.due).ToList())
			{
				if (!invokes.Contains(i) || Time.time < i.due) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat > 0f) i.due += i.repeat; else invokes.Remove(i);
				if (Call(i.owner, i.method, null, false, false) == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- destruction and instantiation ----
		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		internal static void DestroyNow(Object obj) { DestroyNow(obj, true); }
		internal static void Quit()
		{
			if (quitRequested) return;
			quitRequested = true;
			foreach (GameObject go in Live()) Event(go, "OnApplicationQuit", null);
		}
		static void DestroyNow(Object obj, bool callbacks)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject, callbacks);
				// Every script gets OnDisable and OnDestroy while its object's other components still exist.
				List<Component> comps = go.components.ToList();
				if (callbacks)
				{
					foreach (Component c in comps) if (c is Behaviour b) Deactivate(b);
					foreach (Component c in comps) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null, false, false);
				}
				foreach (Component c in comps) DestroyComponent(c, false);
				go.destroyed = true;
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				all.Remove(go);
			}
			else if (obj is Transform tr) DestroyNow(tr.gameObject, callbacks);
			else if (obj is Component comp) { DestroyComponent(comp, callbacks); comp.gameObject.components.Remove(comp); }
			else obj.destroyed = true;
		}
		static void DestroyComponent(Component c, bool callbacks)
		{
			if (c.destroyed) return;
			if (callbacks && c is Behaviour b)
			{
				Deactivate(b);
				if (b.awoken && b is MonoBehaviour) Call(b, "OnDestroy", null, false, false);
			}
			c.destroyed = true;
			if (c is MonoBehaviour mb) { CancelInvoke(mb, null); StopCoroutines(mb, null); }
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Anything that is not a game object or a component is copied field by field and keeps
			// its name, while Unity's Instantiate appends "(Clone)" to every copy's name.
			if (source == null) return original.CloneRaw();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = null;
			deferDepth++;
			try
			{
				copy = CloneTree(source, null, map);
				copy.name = source.name + "(Clone)";
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
				foreach (Object o in map.Values.ToList()) if (o is Component c && !(c is Transform)) Remap(c, map);
			}
			finally { if (--deferDepth == 0) FlushAwake(); }
			return original is GameObject ? copy : map[original];
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go; map[src.transform] = go.transform;
			go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				// Every field is copied here, private and unserialized ones too, and other
				// references, such as a dictionary, stay shared with the source; Unity copies only
				// serialized fields and leaves the rest at their initial values.
				Component cc = (Component)c.CloneRaw();
				cc.gameObject = go;
				if (cc is Behaviour b) { b.awoken = false; b.onEnableCalled = false; b.started = false; }
				cc.EngineCloned(c);
				go.components.Add(cc);
				map[c] = cc;
				ComponentAdded(cc);
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static void Remap(object target, Dictionary<Object, Object> map, int depth = 0)
		{
			for (Type t = target.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(target);
					if (v is Object o) { if (map.TryGetValue(o, out var n)) f.SetValue(target, n); }
					else if (v is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
					{
						Array na = (Array)arr.Clone();
						for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) na.SetValue(ne, i);
						f.SetValue(target, na);
					}
					else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
					{
						IList nl = (IList)Activator.CreateInstance(v.GetType());
						foreach (object e in list) nl.Add(e is Object eo && map.TryGetValue(eo, out var ne) ? ne : e);
						f.SetValue(target, nl);
					}
					// A serializable plain class (e.g. a motor's movement settings) is copied with its owner, as the engine's serialization does.
					else if (v != null && depth < 7 && v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is string) && !(v is Delegate) && !(v is IEnumerable))
					{
						object copy = memberwiseClone.Invoke(v, null);
						Remap(copy, map, depth + 1);
						f.SetValue(target, copy);
					}
				}
		}

		// ---- the loop ----
		public static void Step()
		{
			Time.BeginFrame(FrameTime);
			foreach (Behaviour b in LiveBehaviours()) if (!b.started) { b.started = true; Call(b, "Start", null, false, false); }
			Camera.SendMouseEvents();
			if (Time.timeScale > 0f)
			{
				fixedAccumulator += Time.deltaTime;
				float frameDelta = Time.deltaTime;
				Time.SetDeltaTime(Time.fixedDeltaTime);
				while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
				{
					fixedAccumulator -= Time.fixedDeltaTime;
					foreach (Behaviour b in LiveBehaviours()) if (b.started) Call(b, "FixedUpdate", null, false, false);
					Physics.Step(Time.fixedDeltaTime);
					RunCoroutines(0);
				}
				Time.SetDeltaTime(frameDelta);
			}
			foreach (Behaviour b in LiveBehaviours())
			{
				if (!b.started) { b.started = true; Call(b, "Start", null, false, false); }
				if (LiveAndEnabled(b)) Call(b, "Update", null, false, false);
			}
			RunInvokes();
			RunCoroutines(1);
			foreach (Behaviour b in LiveBehaviours()) if (b.started && LiveAndEnabled(b)) Call(b, "LateUpdate", null, false, false);
			// OnGUI is called once a frame here, before the cameras render; Unity calls it for
			// each GUI event, several times a frame, after rendering.
			foreach (Behaviour b in LiveBehaviours()) if (b.started && LiveAndEnabled(b)) Call(b, "OnGUI", null, false, false);
			foreach (GameObject go in Live()) if (go.activeInHierarchy) foreach (Component c in go.components.ToList()) if (!c.destroyed) c.EngineTick();
			RunCoroutines(2);
			// Timed destroys happen last here, after rendering and end-of-frame coroutines; Unity
			// destroys objects after the Update loop and before rendering.
			foreach (var d in pendingDestroy.ToList())
				if (Time.time >= d.Value) { pendingDestroy.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; DoLoadLevel(l); }
			Input.EndFrame();
		}
		static bool LiveAndEnabled(Behaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy; }
		static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in all.ToList())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour b && LiveAndEnabled(b)) list.Add(b);
			return list;
		}
		public static void RunFrames(int frames) { for (int i = 0; i < frames && !quitRequested; i++) Step(); }
		public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / FrameTime - 1e-3f)); }

		static void DoLoadLevel(int index)
		{
			foreach (GameObject go in all.ToList()) if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			pendingDestroy.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevel = index;
			Application.loadedLevelName = LevelName(index);
			Time.LevelLoaded();
			Debug.Log("Loaded level " + index + " " + Application.loadedLevelName);
			if (levels.TryGetValue(index, out var level) && level.Value != null) Build(level.Value);
			foreach (GameObject go in Live()) Event(go, "OnLevelWasLoaded", index);
			LevelLoaded?.Invoke(index);
		}
	}
}
