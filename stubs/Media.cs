// Stand-in for Unity's camera, audio, light, renderer, material, texture, mesh and particle
// components: plain state the host sets and reads; the camera maps the world orthographically,
// one unit per pixel, centred on the camera and in its own right/up axes.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera current;
		public static Camera main { get { var g = GameObject.FindWithTag("MainCamera"); return g == null ? null : g.camera; } }
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(Vector3.Dot(d, transform.right) + Screen.width / 2f, Vector3.Dot(d, transform.up) + Screen.height / 2f, Vector3.Dot(d, transform.forward));
		}
		/// <summary>Behind the camera the point comes out mirrored around the centre, as through Unity's perspective camera.</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 s = WorldToScreenPoint(p);
			if (s.z < 0) return new Vector3(1 - s.x / Screen.width, 1 - s.y / Screen.height, s.z);
			return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			Vector3 o = transform.position + transform.right * (s.x - Screen.width / 2f) + transform.up * (s.y - Screen.height / 2f);
			return new Ray(o, transform.forward);
		}
	}

	public class AudioClip : Object { public float length = 1; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1, volume = 1;
		float until = -1;
		public bool isPlaying { get { return until >= Time.time && !AudioListener.pause; } }
		public void Play() { until = Time.time + (clip == null ? 0 : clip.length); }
		/// <summary>
		/// The delay is ignored here and playback starts at once, whereas Unity holds the start
		/// back by that many samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		/// <summary>
		/// Only logs the clip's name here, whereas Unity creates a temporary object with an
		/// AudioSource that plays the clip at that position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("PlayClipAtPoint " + (clip == null ? "null" : clip.name)); }
	}

	public static class AudioListener
	{
		public static bool pause;
		public static float volume = 1;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}

	public class Texture : Object { public int width = 64, height = 64; }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Color[] colors = new Color[0];
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; colors = new Color[0]; }
	}

	public class MeshFilter : Component { public Mesh mesh = new Mesh(); }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		/// <summary>
		/// Emits nothing in this stub, whereas Unity's legacy emitter spawns particles.
		/// </summary>
		public void Emit() { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		public int clears;
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public void Play() { isPlaying = true; }
		public void Clear() { clears++; }
	}

	public class Font : Object { }
}
