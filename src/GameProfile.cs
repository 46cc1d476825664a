using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes the saved profile text beside ch on the GP object. ch calls Start before
/// every Load, so the path is known even when Unity has not started this component yet.
/// </summary>
[Serializable]
public class GameProfile : MonoBehaviour
{
	public string loadMessage = "";
	public string path;

	public virtual void Start()
	{
		path = Path.Combine(Application.persistentDataPath, "gameprofile.txt");
	}

	public virtual void Load()
	{
		loadMessage = File.Exists(path) ? File.ReadAllText(path) : "";
	}

	public virtual void Save()
	{
		File.WriteAllText(path, loadMessage);
	}
}
