// Stand-in for the engine's animation (legacy Animation with clips, states, events and transform curves; Animator; ParticleSystem state): a plain replacement, see README.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public string functionName = "", stringParameter = "";
		public float time, floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		// The argument sent: the object, string, float or int parameter that was set, in that order, else none.
		internal object Argument
		{
			get
			{
				if (objectReferenceParameter != null) return objectReferenceParameter;
				if (!string.IsNullOrEmpty(stringParameter)) return stringParameter;
				if (floatParameter != 0f) return floatParameter;
				if (intParameter != 0) return intParameter;
				return null;
			}
		}
	}

	public class AnimationClip : Object
	{
		internal class Curve { public string path, property; public Type type; public AnimationCurve curve; }
		internal List<Curve> curves = new List<Curve>();
		List<AnimationEvent> eventList = new List<AnimationEvent>();
		public WrapMode wrapMode;
		// Stand-in only: settable, since no clip asset says how long it is; SetCurve lengthens it to its last key.
		public float length { get; set; }

		public AnimationClip() { name = ""; }
		public AnimationEvent[] events { get { return eventList.ToArray(); } set { eventList = value.OrderBy(e => e.time).ToList(); } }
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			curves = curves.Where(c => !(c.path == relativePath && c.type == type && c.property == propertyName)).ToList();
			if (curve == null) return;
			curves.Add(new Curve { path = relativePath, type = type, property = propertyName, curve = curve });
			if (curve.keys.Length > 0) length = Mathf.Max(length, curve.keys.Max(k => k.time));
		}
	}

	public sealed class AnimationState
	{
		internal Animation owner;
		internal bool fromStart;
		internal float fadeTarget = 1f, fadeRate;
		bool on;
		public string name;
		public AnimationClip clip;
		public float time, speed = 1f, weight = 1f;
		public WrapMode wrapMode;

		public float length { get { return clip.length; } }
		public bool enabled
		{
			get { return on; }
			set { if (value && !on) fromStart = time <= 0f; on = value; }
		}
		internal WrapMode Mode { get { WrapMode m = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode; return m == WrapMode.Default ? WrapMode.Once : m; } }
		internal void Stop() { on = false; time = 0f; weight = 1f; fadeTarget = 1f; fadeRate = 0f; }
		internal AnimationState CopyFor(Animation a) { AnimationState s = (AnimationState)MemberwiseClone(); s.owner = a; return s; }
	}

	// Legacy animation: named states advance with scaled time; events go out as messages as the time passes them.
	// All states share one layer, so StopSameLayer and StopAll stop the same states.
	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queued = new List<AnimationState>();
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		// A state by name (the default clip always has one); null for a name no clip was added under, as in the engine.
		public AnimationState this[string name]
		{
			get
			{
				if (clip != null && clip.name == name && !states.Any(s => s.name == name)) AddClip(clip, name);
				return states.FirstOrDefault(s => s.name == name);
			}
		}
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public void AddClip(AnimationClip c, string newName)
		{
			states.RemoveAll(s => s.name == newName);
			states.Add(new AnimationState { owner = this, name = newName, clip = c, wrapMode = c.wrapMode });
		}

		// A name nobody defined becomes a blank clip that ends at once.
		AnimationState StateFor(string name)
		{
			AnimationState s = this[name];
			if (s != null) return s;
			AddClip(new AnimationClip { name = name }, name);
			return this[name];
		}
		public bool Play() { return clip != null && Play(clip.name); }
		// A state already playing goes on from where it is, as in the engine.
		public bool Play(string name, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (!isActiveAndEnabled) return false;
			AnimationState s = StateFor(name);
			foreach (AnimationState o in states) if (o != s) o.Stop();
			queued.Remove(s);
			s.enabled = true; s.weight = 1f; s.fadeTarget = 1f; s.fadeRate = 0f;
			return true;
		}
		public void CrossFade(string name, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			if (!isActiveAndEnabled) return;
			AnimationState s = StateFor(name);
			float rate = fadeLength > 0f ? 1f / fadeLength : float.PositiveInfinity;
			foreach (AnimationState o in states)
				if (o != s && o.enabled) { o.fadeTarget = 0f; o.fadeRate = rate; }
			queued.Remove(s);
			if (!s.enabled) s.weight = 0f;
			s.enabled = true; s.fadeTarget = 1f; s.fadeRate = rate;
		}
		// Queued: starts when the clips playing now have ended.
		public AnimationState CrossFadeQueued(string name)
		{
			AnimationState s = StateFor(name);
			if (!isPlaying) CrossFade(name); else if (!queued.Contains(s)) queued.Add(s);
			return s;
		}
		public void Stop() { foreach (AnimationState s in states) s.Stop(); queued.Clear(); }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) s.Stop(); }

		internal override void EngineCloned(Component source)
		{
			states = states.Select(s => s.CopyFor(this)).ToList();
			queued = new List<AnimationState>();
		}
		internal override void EngineAwake() { if (playAutomatically && clip != null && enabled) Play(); }

		internal override void EngineTick()
		{
			if (!enabled) return;
			foreach (AnimationState s in states.ToList())
			{
				if (!s.enabled) continue;
				Advance(s);
				if (s.fadeRate > 0f)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.fadeTarget, s.fadeRate * Time.deltaTime);
					if (s.weight == s.fadeTarget) { s.fadeRate = 0f; if (s.fadeTarget <= 0f) s.Stop(); }
				}
				if (destroyed || !gameObject.activeInHierarchy) return;
			}
			if (queued.Count > 0 && !isPlaying) { AnimationState next = queued[0]; queued.RemoveAt(0); CrossFade(next.name); }
		}

		void Advance(AnimationState s)
		{
			float len = s.length, from = s.time, to = from + Time.deltaTime * s.speed;
			bool fromStart = s.fromStart;
			s.fromStart = false;
			WrapMode mode = s.Mode;
			bool ends = (mode == WrapMode.Once) && (s.speed >= 0f ? to >= len : to <= 0f);
			if (mode == WrapMode.ClampForever || ends) to = Mathf.Clamp(to, 0f, len);
			s.time = to;
			Apply(s);
			if (s.speed > 0f) FireEvents(s, from, to, fromStart, mode);
			if (ends && s.enabled && s.time == to) s.Stop();
		}
		// Events whose time lies in (from, to] (from included at a fresh start), once a cycle for looping clips.
		void FireEvents(AnimationState s, float from, float to, bool includeFrom, WrapMode mode)
		{
			AnimationEvent[] evs = s.clip.events;
			if (evs.Length == 0) return;
			float len = s.length;
			bool cycles = (mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f;
			int first = cycles ? Mathf.FloorToInt(from / len) : 0, last = cycles ? Mathf.FloorToInt(to / len) : 0;
			for (int k = first; k <= last; k++)
				foreach (AnimationEvent e in evs)
				{
					float at = e.time + k * len;
					if ((at > from || (includeFrom && at == from)) && at <= to)
					{
						if (destroyed || !gameObject.activeInHierarchy || !s.enabled) return;
						gameObject.SendMessage(e.functionName, ArgumentFor(e), SendMessageOptions.DontRequireReceiver);
					}
				}
		}
		// The parameter that the receiving function takes (an int 0 too), as the engine picks it by signature.
		object ArgumentFor(AnimationEvent e)
		{
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (System.Reflection.MethodInfo m in t.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					{
						if (m.Name != e.functionName || m.GetParameters().Length != 1) continue;
						Type p = m.GetParameters()[0].ParameterType;
						if (p == typeof(int)) return e.intParameter;
						if (p == typeof(float)) return e.floatParameter;
						if (p == typeof(string)) return e.stringParameter;
						if (p == typeof(AnimationEvent)) return e;
						if (typeof(Object).IsAssignableFrom(p)) return e.objectReferenceParameter;
					}
			return e.Argument;
		}
		// Transform curves (localPosition / localScale / localEulerAngles .x .y .z) are set on the target.
		void Apply(AnimationState s)
		{
			if (s.clip.curves.Count == 0) return;
			float len = s.length, t = s.time;
			WrapMode mode = s.Mode;
			if (len > 0f && mode == WrapMode.Loop) t = Mathf.Repeat(t, len);
			else if (len > 0f && mode == WrapMode.PingPong) { t = Mathf.Repeat(t, 2f * len); if (t > len) t = 2f * len - t; }
			foreach (AnimationClip.Curve c in s.clip.curves)
			{
				Transform target = string.IsNullOrEmpty(c.path) ? transform : transform.Find(c.path);
				if (target == null || c.type != typeof(Transform)) continue;
				string[] parts = c.property.Split('.');
				if (parts.Length != 2 || parts[1].Length != 1) continue;
				int axis = parts[1][0] - 'x';
				if (axis < 0 || axis > 2) continue;
				float v = c.curve.Evaluate(t);
				switch (parts[0])
				{
					case "localPosition": { Vector3 p = target.localPosition; p[axis] = v; target.localPosition = p; break; }
					case "localScale": { Vector3 p = target.localScale; p[axis] = v; target.localScale = p; break; }
					case "localEulerAngles": { Vector3 p = target.localEulerAngles; p[axis] = v; target.localEulerAngles = p; break; }
				}
			}
		}
	}

	// State only: the state played.
	public class Animator : Behaviour
	{
		internal string state = "";
		public void Play(string stateName) { state = stateName; }
	}

	// State only: nothing is simulated, so there are no live particles.
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position, velocity;
			public float size;
		}
		bool playing, paused;
		public float time, duration = 5f, startSpeed = 5f;
		public bool loop = true, playOnAwake = true;

		public bool isPlaying { get { return playing && !paused; } }
		IEnumerable<ParticleSystem> With(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play(bool withChildren = true) { foreach (ParticleSystem p in With(withChildren)) { if (!p.paused) p.time = 0f; p.playing = true; p.paused = false; } }
		public void Pause(bool withChildren = true) { foreach (ParticleSystem p in With(withChildren)) { p.paused = true; } }
		public void Clear(bool withChildren = true) { }
		public int GetParticles(Particle[] particles) { return 0; }
		public void SetParticles(Particle[] particles, int size) { }

		internal override void EngineAwake() { if (playOnAwake) Play(false); }
		internal override void EngineTick()
		{
			if (!playing || paused) return;
			time += Time.deltaTime;
			if (time < duration) return;
			if (loop) time %= duration; else { playing = false; time = duration; }
		}
	}
}
