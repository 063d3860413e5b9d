// The level table: each builder creates just the objects that the level's scripts look up or
// bind, named, tagged and wired as the scripts expect (no art, no extra content).
using UnityEngine;

public static partial class Levels
{
	public static void Fill()
	{
		Engine.AddLevel(0, "Startup", Startup);
		Engine.AddLevel(1, "Intro", Intro);
		Engine.AddLevel(2, "Menu", Menu);
		Engine.AddLevel(3, "Loading", Loading);
		Engine.AddLevel(4, "Tutorial1", PlayerLevel);
		FillExtras();
	}

	// An object at a position local to parent (the world when none).
	static GameObject Obj(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	// An orthographic camera tagged MainCamera, showing size units above and below its centre.
	static GameObject MainCamera(string name, Transform parent, Vector3 position, float size)
	{
		GameObject go = Obj(name, parent, position);
		go.tag = "MainCamera";
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = size;
		return go;
	}

	// A clickable button: tagged Button with a collider, sending message(var) to the receiver.
	static GameObject Button(string name, Transform parent, Vector3 position, GameObject receiver, string message, int var, Vector3 size)
	{
		GameObject go = Obj(name, parent, position);
		go.tag = "Button";
		go.AddComponent<BoxCollider>().size = size;
		ButtonMessage b = go.AddComponent<ButtonMessage>();
		b.receiverObject = receiver;
		b.buttonMessage = message;
		b.buttonVar = var;
		return go;
	}

	static void Startup()
	{
		new GameObject("Startup").AddComponent<global::Startup>();
	}
}
