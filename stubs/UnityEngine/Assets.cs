// Stand-in for the engine's loaded assets (TextAsset, AssetBundle, WWW): blank placeholders, no files or network (a plain replacement, see README).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		string content = "";
		TextAsset() { }
		// Stand-in only: a text asset standing for a content file.
		public TextAsset(string text) { content = text ?? ""; name = ""; }
		public string text { get { return content; } }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	// A bundle "opened" from any path; what is loaded from it is a blank placeholder of the asked type.
	public class AssetBundle : Object
	{
		// Stand-in only: the bundle paths asked for, in order.
		public static readonly List<string> RequestedPaths = new List<string>();
		bool unloaded;
		AssetBundle() { }

		public static AssetBundle CreateFromFile(string path)
		{
			RequestedPaths.Add(path);
			return new AssetBundle { name = System.IO.Path.GetFileName(path) };
		}
		public Object Load(string name, Type type) { return unloaded ? null : Resources.Placeholder(name, type); }
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type) }; }
		public void Unload(bool unloadAllLoadedObjects) { unloaded = true; }
		internal static void Reset() { RequestedPaths.Clear(); }
	}

	// No network: a request finishes at once with the error "no network".
	public class WWW
	{
		public string url { get; private set; }
		public bool isDone { get { return true; } }
		// A failed image download gives a small blank texture, as the engine does.
		public Texture2D texture { get { return new Texture2D(8, 8) { name = "" }; } }
		public WWW(string url) { this.url = url; Debug.Log("WWW " + url + ": no network"); }
	}
}
