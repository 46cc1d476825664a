// Stand-in for Unity's Input and Screen: state the host sets (keys held, pointer, tilt, screen
// size); GetKeyDown is true on a key's first held frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Space, LeftAlt, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), before = new HashSet<string>(), once = new HashSet<string>();
		public static Vector3 mousePosition, acceleration;
		public static DeviceOrientation deviceOrientation;

		static string Name(KeyCode k)
		{
			switch (k)
			{
				case KeyCode.LeftAlt: return "left alt";
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				default: return k.ToString().ToLowerInvariant();
			}
		}

		public static bool GetKey(string name) { return held.Contains(name) || once.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(string name) { return GetKey(name) && !before.Contains(name); }
		public static bool GetButton(string name) { return GetKey(name); }

		/// <summary>Host: hold or release a key or button ("escape", "1", "Fire1", ...).</summary>
		public static void SetKey(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
		/// <summary>Host: the key is held for the next frame only.</summary>
		public static void Press(string name) { once.Add(name); }

		internal static void EndFrame()
		{
			before.Clear(); before.UnionWith(held); before.UnionWith(once);
			once.Clear();
		}
		internal static void Reset()
		{
			held.Clear(); before.Clear(); once.Clear();
			mousePosition = acceleration = Vector3.zero; deviceOrientation = DeviceOrientation.Unknown;
		}
	}

	public static class Screen
	{
		public static int width = 800, height = 480, sleepTimeout;
		public static bool showCursor = true;
		public static void SetResolution(int w, int h) { width = w; height = h; }
	}
}
