using UnityEngine;

public static partial class Host
{
	/// <summary>The radar demo (level 4): a camera with ExampleScene and RadarArrows, and the enemy prefab it spawns.</summary>
	static void Radar()
	{
		var enemy = Engine.Prefab(Make("Enemy", "Enemy"));
		var cam = Make("Main Camera", "MainCamera");
		cam.Add<Camera>();
		cam.Add<ExampleScene>().enemy = enemy.transform;
		cam.Add<RadarArrows>().arrow = Tex("arrow");
		if (!Extras.Contains(RadarLine)) Extras.Add(RadarLine);
	}

	/// <summary>The radar camera's pose and the enemy count, while level 4 is loaded.</summary>
	static string RadarLine()
	{
		var cam = GameObject.FindWithTag("MainCamera");
		if (Application.loadedLevel != 4 || cam == null) return null;
		return "radar camera at " + cam.transform.position + " turned " + cam.transform.eulerAngles + "  enemies " + GameObject.FindGameObjectsWithTag("Enemy").Length;
	}
}
