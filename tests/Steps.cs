using UnityEngine;

/// <summary>Steps the tests share: taps through the host and looks at what the level shows.</summary>
static class Steps
{
	internal static void Taps(params string[] tags) { foreach (var t in tags) Host.Tap(t); }
	internal static T Get<T>(string tag) where T : Component { return Host.Find(tag).GetComponent<T>(); }
	internal static bool Shown(string name) { return Host.Find(name) != null; }
	internal static string Sprite(string name) { return Host.Find(name).GetComponent<SpriteDisplay>().sprite; }
}
