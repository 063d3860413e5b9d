// Stand-in for 2D Toolkit's sprite animation classes (tk2dAnimatedSprite, clip library, clips, frames): a plain replacement, see README.
using UnityEngine;

public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
	// When set, entering this frame calls the sprite's animationEventDelegate.
	public bool triggerEvent;
	public string eventInfo = "";
	public int eventInt;
}

public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, LoopSection, Once, PingPong, Single }
	public string name = "";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public int loopStart;
	public WrapMode wrapMode = WrapMode.Loop;
	// A clip made for a name nobody defined: one frame that ends at the next update.
	internal bool undefined;
}

// The clip library an animated sprite plays from.
public class tk2dSpriteAnimation
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

// Plays clips of its library: frames advance with Time.deltaTime * fps in Update.
public class tk2dAnimatedSprite : tk2dSprite
{
	public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
	public delegate void AnimationEventDelegate(tk2dAnimatedSprite sprite, tk2dSpriteAnimationClip clip, tk2dSpriteAnimationFrame frame, int frameNum);
	public AnimationCompleteDelegate animationCompleteDelegate;
	public AnimationEventDelegate animationEventDelegate;
	public tk2dSpriteAnimation anim;
	// The default clip; afterwards the library index of the clip last played (-1 for one nobody defined).
	public int clipId;

	tk2dSpriteAnimationClip current;
	float clipTime, clipFps;
	int step, frame = -1, playCount;
	bool playing, paused;

	public tk2dSpriteAnimationClip CurrentClip { get { return current; } }
	public bool Paused { get { return paused; } }
	// A paused clip still counts as playing.
	public bool IsPlaying(string name) { return playing && current != null && current.name == name; }

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		if (anim != null) foreach (tk2dSpriteAnimationClip c in anim.clips) if (c != null && c.name == name) return c;
		return Undefined(name);
	}
	tk2dSpriteAnimationClip ClipAt(int id)
	{
		return anim != null && id >= 0 && id < anim.clips.Length && anim.clips[id] != null ? anim.clips[id] : Undefined(id.ToString());
	}
	tk2dSpriteAnimationClip Undefined(string name)
	{
		tk2dSpriteAnimationFrame only = new tk2dSpriteAnimationFrame { spriteCollection = Collection, spriteId = spriteId };
		return new tk2dSpriteAnimationClip { name = name, wrapMode = tk2dSpriteAnimationClip.WrapMode.Once, frames = new[] { only }, undefined = true };
	}

	public void Play() { if (current != null) Play(current, 0f, 0f); else Play(clipId); }
	public void Play(int id) { Play(ClipAt(id), 0f, 0f); }
	public void Play(string name) { Play(GetClipByName(name), 0f, 0f); }
	// clipStartTime is in seconds; overrideFps > 0 replaces the clip's fps.
	public void Play(tk2dSpriteAnimationClip clip, float clipStartTime, float overrideFps)
	{
		if (clip == null) clip = Undefined("");
		float fps = overrideFps > 0f ? overrideFps : clip.fps;
		Begin(clip, fps, clipStartTime * fps);
	}
	public void PlayFromFrame(int frameNum) { PlayFromFrame(current ?? ClipAt(clipId), frameNum); }
	public void PlayFromFrame(string name, int frameNum) { PlayFromFrame(GetClipByName(name), frameNum); }
	void PlayFromFrame(tk2dSpriteAnimationClip clip, int frameNum) { Begin(clip, clip.fps, frameNum); }

	internal override void ResetRuntimeState()
	{
		animationCompleteDelegate = null;
		animationEventDelegate = null;
		current = null;
		playing = paused = false;
		frame = -1;
	}

	public void Stop() { playing = false; }
	public void Pause() { paused = true; }
	public void Resume() { paused = false; }
	// Shows frame frameNum of the current clip and goes on from there.
	public void SetFrame(int frameNum)
	{
		if (current == null || current.frames.Length == 0) return;
		int n = current.frames.Length;
		step = ((frameNum % n) + n) % n;
		clipTime = step;
		Enter(step);
	}

	// Play keeps the paused state, as callers expect (they Resume after playing).
	void Begin(tk2dSpriteAnimationClip clip, float fps, float startStep)
	{
		current = clip;
		clipFps = fps;
		clipTime = startStep;
		step = (int)startStep;
		clipId = anim == null ? -1 : System.Array.IndexOf(anim.clips, clip);
		playing = clip.wrapMode != tk2dSpriteAnimationClip.WrapMode.Single;
		playCount++;
		if (clip.frames.Length == 0) return;
		int f = FrameFor(step);
		Enter(f < 0 ? clip.frames.Length - 1 : f);
	}

	// Frame shown at a given step (frames passed since the clip began); -1 once a once-clip has ended.
	int FrameFor(int s)
	{
		int n = current.frames.Length;
		switch (current.wrapMode)
		{
			case tk2dSpriteAnimationClip.WrapMode.Once: return s < n ? s : -1;
			case tk2dSpriteAnimationClip.WrapMode.Single: return 0;
			case tk2dSpriteAnimationClip.WrapMode.PingPong:
				if (n == 1) return 0;
				int m = s % (2 * n - 2);
				return m < n ? m : 2 * n - 2 - m;
			case tk2dSpriteAnimationClip.WrapMode.LoopSection:
				int start = Mathf.Clamp(current.loopStart, 0, n - 1);
				return s < n ? s : start + (s - start) % (n - start);
			default: return s % n;
		}
	}

	void Enter(int f)
	{
		frame = f;
		tk2dSpriteAnimationFrame fr = current.frames[f];
		if (fr == null) return;
		SetSprite(fr.spriteCollection, fr.spriteId);
		if (fr.triggerEvent && animationEventDelegate != null) animationEventDelegate(this, current, fr, f);
	}

	void Finish()
	{
		int n = current.frames.Length;
		if (n > 0 && frame != n - 1) { frame = n - 1; if (current.frames[n - 1] != null) SetSprite(current.frames[n - 1].spriteCollection, current.frames[n - 1].spriteId); }
		playing = false;
		if (animationCompleteDelegate != null) animationCompleteDelegate(this, clipId);
	}

	void Update()
	{
		if (!playing || paused || current == null) return;
		int n = current.frames.Length;
		if (current.undefined || n == 0 || FrameFor(step) < 0) { Finish(); return; }
		clipTime += Time.deltaTime * clipFps;
		int target = (int)clipTime, count = playCount;
		if (target - step > 2 * n) step = target - n;
		// Every frame passed is entered in turn, so none of their events is missed.
		while (step < target && playing && count == playCount)
		{
			int f = FrameFor(++step);
			if (f < 0) { Finish(); return; }
			Enter(f);
		}
	}
}
