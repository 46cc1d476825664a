// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, Graphics): records what each OnGUI
// draws for the host to print; a GUILayout control answers true, or its new value, when the host
// clicked it (controls are numbered in drawing order, from 0).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { ScaleToFit }
	public enum TextAnchor { UpperRight }

	public enum EventType { Repaint }
	public class Event
	{
		public EventType type = EventType.Repaint;
		public static Event current = new Event();
	}

	public class GUIStyleState { public Color textColor; }
	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public Font font;
		readonly System.Collections.Generic.Dictionary<string, GUIStyle> styles = new System.Collections.Generic.Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string name) { return styles.TryGetValue(name, out var s) ? s : styles[name] = new GUIStyle(); }
	}

	public static class GUI
	{
		static List<string> drawn = new List<string>();
		static int control;
		internal static int? clicked;
		internal static float clickValue;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin = new GUISkin();

		/// <summary>Host: the GUILayout control numbered n is clicked on the next OnGUI (a slider takes value).</summary>
		public static void Click(int n, float value) { clicked = n; clickValue = value; }

		internal static void Begin() { drawn = new List<string>(); control = 0; matrix = Matrix4x4.identity; }
		internal static List<string> End() { clicked = null; return drawn; }
		internal static void Draw(string what) { drawn.Add(what); }
		internal static bool Control(string what)
		{
			int n = control++;
			Draw("[" + n + "] " + what);
			return clicked == n;
		}

		static string Name(Texture t) { return t == null ? "null" : t.name; }
		public static void Label(Rect r, string text) { Draw("label " + text); }
		public static void Label(Rect r, string text, GUIStyle style) { Draw("label " + text); }
		public static void Label(Rect r, Texture image) { Draw("texture " + Name(image)); }
		public static void DrawTexture(Rect r, Texture image) { Draw("texture " + Name(image)); }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode) { Draw("texture " + Name(image)); }
		/// <summary>
		/// Unlike Unity, which clips later controls to the group and offsets them by its corner,
		/// BeginGroup and EndGroup do nothing here.
		/// </summary>
		public static void BeginGroup(Rect r) { }
		public static void EndGroup() { }
	}

	public static class GUIUtility
	{
		/// <summary>
		/// This only records the rounded angle. Unlike Unity, it leaves GUI.matrix unchanged.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivot) { GUI.Draw("rotate " + Mathf.Round(angle)); }
	}

	public static class GUILayout
	{
		public static void Label(string text) { GUI.Draw("label " + text); }
		public static bool Button(string text) { return GUI.Control("button " + text); }
		public static bool Toggle(bool value, string text) { return GUI.Control("toggle " + text + " " + value) ? !value : value; }
		public static float HorizontalSlider(float value, float left, float right) { return GUI.Control("slider " + value) ? Mathf.Clamp(GUI.clickValue, left, right) : value; }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	public static class Graphics
	{
		public static void DrawTexture(Rect r, Texture image) { GUI.Draw("texture " + (image == null ? "null" : image.name) + " at " + Mathf.Round(r.x) + "," + Mathf.Round(r.y)); }
		/// <summary>
		/// The material is ignored here, while Unity draws with it.
		/// </summary>
		public static void DrawTexture(Rect r, Texture image, Material mat) { DrawTexture(r, image); }
	}
}
