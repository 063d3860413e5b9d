using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Saves and loads GameInfo's settings and progress as a GameInfoSerializable file in the
/// persistent data folder. Loading keeps the defaults when there is no file yet.
/// </summary>
public class SaveLoadPC : MonoBehaviour
{
	private static string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, "savegame.xml"); }
	}

	public void SaveGame()
	{
		GameInfoSerializable data = new GameInfoSerializable();
		data.AssignRuntimeInfo(GameInfo.Instance);
		using (FileStream file = File.Create(SavePath))
		{
			new XmlSerializer(typeof(GameInfoSerializable)).Serialize(file, data);
		}
	}

	public void LoadGame()
	{
		if (!File.Exists(SavePath))
			return;
		using (FileStream file = File.OpenRead(SavePath))
		{
			GameInfo.Instance.AssignSerializedInfo((GameInfoSerializable)new XmlSerializer(typeof(GameInfoSerializable)).Deserialize(file));
		}
	}
}
