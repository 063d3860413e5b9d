// Stand-in for the audio toolkit's static AudioController and its AudioObject (keeps state, plays no sound).
using System;
using System.Collections.Generic;
using UnityEngine;

// One playing instance of a named sound. With no clip data its length is unknown, so it plays until
// stopped (after any fade-out) or until the Transform it was attached to is destroyed.
public class AudioObject
{
	internal readonly string category;
	internal readonly float volume;
	readonly Transform parent;
	readonly bool hasParent;
	float time, delayLeft, fadeLeft = -1f, last;
	bool stopped;

	internal AudioObject(string category, Transform parent, float volume, float delay, float startTime)
	{
		this.category = category; this.parent = parent; this.volume = volume;
		hasParent = parent != null;
		delayLeft = delay; time = startTime; last = Time.time;
	}

	// Brings the play position up to Time.time; a paused category holds it still.
	internal void Sync()
	{
		float dt = Time.time - last;
		last = Time.time;
		if (stopped || dt <= 0f || AudioController.IsCategoryPaused(category)) return;
		if (fadeLeft >= 0f && (fadeLeft -= dt) <= 0f) { stopped = true; return; }
		float wait = Math.Min(dt, delayLeft);
		delayLeft -= wait;
		time += dt - wait;
	}

	internal bool Alive { get { Sync(); return !stopped && !(hasParent && parent == null); } }

	internal void Stop(float fadeOut)
	{
		Sync();
		if (fadeOut > 0f) { if (fadeLeft < 0f || fadeOut < fadeLeft) fadeLeft = fadeOut; }
		else stopped = true;
	}

	public float audioTime
	{
		get { Sync(); return time; }
		set { Sync(); time = value; }
	}

	// Starts the sound sounding again from silence: a pending fade-out is called off.
	public void FadeIn()
	{
		Sync();
		fadeLeft = -1f;
	}
}

public static class AudioController
{
	// Sounds played by name go to the effects category; playlist tracks to the music category.
	const string EffectsCategory = "Folies", MusicCategory = "Music";

	static readonly Dictionary<string, List<AudioObject>> playing = new Dictionary<string, List<AudioObject>>();
	static readonly Dictionary<string, float> categoryVolume = new Dictionary<string, float>();
	static readonly HashSet<string> pausedCategories = new HashSet<string>();
	static readonly List<string> playlist = new List<string>();
	static AudioObject currentMusic;
	static bool playlistPlaying;

	internal static bool IsCategoryPaused(string category) { return pausedCategories.Contains(category); }

	static List<AudioObject> Instances(string name)
	{
		List<AudioObject> list;
		if (!playing.TryGetValue(name, out list)) playing[name] = list = new List<AudioObject>();
		list.RemoveAll(o => !o.Alive);
		return list;
	}

	static AudioObject Begin(string name, string category, Transform parent, float volume, float delay, float startTime)
	{
		var obj = new AudioObject(category, parent, volume, delay, startTime);
		Instances(name).Add(obj);
		return obj;
	}

	public static AudioObject Play(string audioID) { return Begin(audioID, EffectsCategory, null, 1f, 0f, 0f); }
	public static AudioObject Play(string audioID, Transform parentObj) { return Begin(audioID, EffectsCategory, parentObj, 1f, 0f, 0f); }
	public static AudioObject Play(string audioID, float volume, float delay, float startTime)
	{
		return Begin(audioID, EffectsCategory, null, volume, delay, startTime);
	}
	public static AudioObject Play(string audioID, Vector3 worldPosition, Transform parentObj, float volume, float delay, float startTime)
	{
		return Begin(audioID, EffectsCategory, parentObj, volume, delay, startTime);
	}

	public static void Stop(string audioID) { Stop(audioID, 0f); }
	public static void Stop(string audioID, float fadeOut)
	{
		foreach (var o in Instances(audioID)) o.Stop(fadeOut);
	}

	public static bool IsPlaying(string audioID) { return Instances(audioID).Count > 0; }

	public static void SetCategoryVolume(string name, float volume) { categoryVolume[name] = volume; }

	// Positions are brought up to date before the pause state flips, so paused time is not counted.
	static void SyncAll() { foreach (var list in playing.Values) foreach (var o in list) o.Sync(); }
	public static void PauseCategory(string name) { SyncAll(); pausedCategories.Add(name); }
	public static void UnpauseCategory(string name) { SyncAll(); pausedCategories.Remove(name); }

	public static void ClearPlaylist() { playlist.Clear(); }
	public static void SetMusicPlaylist(string[] playlistNames) { playlist.Clear(); playlist.AddRange(playlistNames); }

	// Starts the playlist's first track as the current music. Track lengths are unknown, so it plays
	// until the music is stopped. A track still fading out from StopMusic is left to finish its fade.
	public static AudioObject PlayMusicPlaylist()
	{
		if (currentMusic != null) currentMusic.Stop(0f);
		currentMusic = null;
		playlistPlaying = playlist.Count > 0;
		if (playlistPlaying) currentMusic = Begin(playlist[0], MusicCategory, null, 1f, 0f, 0f);
		return currentMusic;
	}

	public static bool IsPlaylistPlaying() { return playlistPlaying && GetCurrentMusic() != null; }

	public static AudioObject GetCurrentMusic()
	{
		if (currentMusic != null && !currentMusic.Alive) currentMusic = null;
		return currentMusic;
	}

	public static void StopMusic(float fadeOut)
	{
		playlistPlaying = false;
		if (currentMusic != null) currentMusic.Stop(fadeOut);
		currentMusic = null;
	}

	// The world's sound data is let go: every sound outside the music category stops at once.
	public static void UnloadWorldAudio()
	{
		foreach (var list in playing.Values)
			foreach (var o in list) if (o.category != MusicCategory) o.Stop(0f);
	}
}
