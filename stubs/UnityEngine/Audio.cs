// Stand-in for the engine's audio (AudioClip, AudioSource, AudioListener): keeps play state and time, sounds nothing (a plain replacement, see README).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		AudioClip() { }
		// Stand-in only: a blank clip lasts one second unless play/ or a test says otherwise.
		public float length { get; set; } = 1f;
	}

	// Audio plays in real time: the frame's unscaled length, and not while AudioListener.pause.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true;
		bool playing, paused;
		float position;
		List<float> oneShots = new List<float>();

		public bool isPlaying
		{
			get
			{
				if (!isActiveAndEnabled) { playing = paused = false; oneShots.Clear(); }
				return (playing && !paused) || oneShots.Count > 0;
			}
		}
		public float time { get { return position; } set { position = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length); } }

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled) return;
			if (!paused) position = 0f;
			playing = true; paused = false;
		}
		public void Stop() { playing = paused = false; position = 0f; oneShots.Clear(); }

		internal override void EngineCloned(Component source) { oneShots = new List<float>(); playing = paused = false; position = 0f; }
		internal override void EngineAwake() { if (playOnAwake && enabled && clip != null) Play(); }
		internal override void EngineTick()
		{
			if (!enabled) { Stop(); return; }
			if (AudioListener.pause) return;
			float dt = Engine.FrameTime * Mathf.Abs(pitch);
			for (int i = oneShots.Count - 1; i >= 0; i--) if ((oneShots[i] -= dt) <= 0f) oneShots.RemoveAt(i);
			if (!playing || paused || clip == null) return;
			position += dt;
			if (position < clip.length) return;
			if (loop && clip.length > 0f) position %= clip.length;
			else { playing = false; position = 0f; }
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
		internal static void Reset() { volume = 1f; pause = false; }
	}
}
