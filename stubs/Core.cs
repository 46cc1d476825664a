// Stand-in for Unity's object model and player loop (Object, GameObject, Component, Transform,
// MonoBehaviour, coroutines, messages, Time, Debug, Application) plus the host's Engine API.
// Plain and single-threaded; only the members the game's scripts call, and what the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; } = "";

		public static bool operator ==(Object a, Object b)
		{
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Copy(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroys.Add((obj, Time.time + t)); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type t) { } }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, prefab;
		public string tag = "Untagged";
		/// <summary>The object's own flag; see activeInHierarchy for the effective state.</summary>
		public bool active = true;
		public Transform transform;
		public GameObject gameObject { get { return this; } }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.Scene.Add(this);
		}

		public bool activeInHierarchy { get { return active && !destroyed && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }
		/// <summary>
		/// This stub only attaches the component, unlike Unity, which runs Awake inside
		/// AddComponent on an active object; here Awake waits for the next Awaken, from Frame, Load
		/// or Instantiate.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() { var c = new T(); Attach(c); return c; }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public NetworkView networkView { get { return GetComponent<NetworkView>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options) { Engine.Message(new[] { this }, method, value, options); }
		public void BroadcastMessage(string method) { BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, object value) { BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, SendMessageOptions options) { BroadcastMessage(method, null, options); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options) { Engine.Message(transform.Tree().Select(t => t.gameObject), method, value, options); }

		/// <summary>
		/// A tag that is not defined gives null here (and an empty array from
		/// FindGameObjectsWithTag), unlike Unity, where both throw.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Engine.Scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Scene.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		/// <summary>A component goes by its object's name.</summary>
		public override string name { get { return gameObject == null ? base.name : gameObject.name; } set { if (gameObject == null) base.name = value; else gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public Light light { get { return gameObject.light; } }
		public NetworkView networkView { get { return gameObject.networkView; } }
		public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }

		public void BroadcastMessage(string method, object value) { gameObject.BroadcastMessage(method, value); }
		public void BroadcastMessage(string method, SendMessageOptions options) { gameObject.BroadcastMessage(method, options); }
		public void BroadcastMessage(string method, object value, SendMessageOptions options) { gameObject.BroadcastMessage(method, value, options); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resumeAt;
		internal Coroutine waitingFor;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			object result;
			try { result = m.Invoke(this, value == null ? null : new[] { Engine.Convert(value, m.GetParameters()[0].ParameterType) }); }
			// As in Unity, the routine's exception is logged and the caller goes on.
			catch (TargetInvocationException e) { Engine.Guard(() => { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return true; }); return null; }
			return result is IEnumerator r ? StartCoroutine(r) : null;
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Write("Error: " + message); }
	}

	public static class Application
	{
		public static int loadedLevel;
		/// <summary>
		/// Points at the system temporary folder here, not Unity's per-application data folder.
		/// </summary>
		public static string persistentDataPath = System.IO.Path.GetTempPath();
		internal static int? pending;
		public static void LoadLevel(int index) { pending = index; }
		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		/// <summary>
		/// Only logs; Unity's Quit ends the player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	/// <summary>The host's side of the stand-in: levels, frames, log and prefabs.</summary>
	public static class Engine
	{
		public const float Step = 0.02f;
		public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();
		public static readonly List<string> Log = new List<string>();
		public static List<string> Drawn = new List<string>();
		/// <summary>Called with each log line as it is written (the host echoes them).</summary>
		public static Action<string> Echo;
		internal static readonly List<GameObject> Scene = new List<GameObject>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Write(string line) { Log.Add(line); Echo?.Invoke(line); }

		/// <summary>Clears the scene and every piece of engine state (for tests).</summary>
		public static void Reset()
		{
			Scene.Clear(); destroys.Clear(); routines.Clear(); Log.Clear(); Drawn = new List<string>();
			Time.time = 0; Time.deltaTime = 0; Time.timeScale = 1;
			Application.loadedLevel = 0; Application.pending = null;
			Input.Reset(); Screen.width = 800; Screen.height = 480; AudioListener.pause = false; AudioListener.volume = 1;
			Network.Reset(); Physics.Reset(); GUI.clicked = null;
		}

		/// <summary>Takes the object out of the scene: it is then a prefab, neither found nor updated.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (var t in go.transform.Tree()) Scene.Remove(t.gameObject);
			go.prefab = true;
			return go;
		}

		/// <summary>Loads a level at once (as the player does at start-up) and wakes its objects.</summary>
		public static void Load(int index)
		{
			foreach (var g in Scene.ToList())
				if (!g.transform.root.gameObject.keep) Kill(g);
			Scene.RemoveAll(g => g.destroyed);
			routines.RemoveAll(r => r.owner.destroyed);
			Application.loadedLevel = index;
			if (Levels.TryGetValue(index, out var build)) build();
			Awaken();
			foreach (var g in Scene.ToList()) g.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f; t += Step) Frame();
		}

		public static void Frame()
		{
			// deltaTime is a fixed 0.02 seconds times timeScale, not the measured frame time as in
			// Unity.
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			Awaken();
			foreach (var b in Behaviours())
				if (b.enabled && !b.started && b.gameObject.activeInHierarchy) { b.started = true; Guard(() => Call(b, "Start", null)); }
			// Here FixedUpdate runs exactly once per frame unless timeScale is zero, and physics
			// steps by the scaled frame time; Unity runs FixedUpdate as many times as fixed steps
			// fit into the frame.
			if (Time.timeScale > 0)
			{
				Each("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			Guard(Network.Pump);
			Each("Update");
			foreach (var r in routines.ToList())
				if (!r.done && r.waitingFor == null || r.waitingFor != null && r.waitingFor.done) Guard(() => Resume(r));
			routines.RemoveAll(r => r.done);
			Each("LateUpdate");
			GUI.Begin();
			Camera.current = Camera.main;	// set while GUI is drawn, as in Unity
			Each("OnGUI");
			Camera.current = null;
			Drawn = GUI.End();
			Input.EndFrame();
			foreach (var d in destroys.Where(d => d.at <= Time.time + 1e-5f).ToList())
			{
				destroys.Remove(d);
				if (d.obj is GameObject g) Kill(g);
				else if (d.obj is Component c && !c.destroyed) { c.destroyed = true; c.gameObject.components.Remove(c); }
			}
			Scene.RemoveAll(g => g.destroyed);
			if (Application.pending is int level) { Application.pending = null; Load(level); }
		}

		static void Kill(GameObject g)
		{
			foreach (var t in g.transform.Tree().ToList())
			{
				t.gameObject.destroyed = true;
				foreach (var c in t.gameObject.components) c.destroyed = true;
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
		}

		/// <summary>The behaviours of active objects, each object checked as it is reached (a level's pools hold hundreds of inactive copies).</summary>
		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return Scene.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();
		}

		static void Each(string method)
		{
			foreach (var b in Behaviours())
				if (b.enabled && b.started && !b.destroyed && b.gameObject.activeInHierarchy) Guard(() => Call(b, method, null));
		}

		internal static void Awaken()
		{
			foreach (var b in Behaviours())
				if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Guard(() => Call(b, "Awake", null)); }
		}

		/// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
		internal static bool Guard(Func<bool> call)
		{
			try { return call(); }
			catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim()); return true; }
		}
		static void Guard(Action call) { Guard(() => { call(); return true; }); }

		internal static MethodInfo Find(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out var m)) return m;
			for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
			return methods[(type, name, argc)] = m;
		}

		internal static object Convert(object value, Type to)
		{
			if (value == null || to.IsInstanceOfType(value)) return value;
			if (value is IConvertible && (to.IsPrimitive || to == typeof(string))) return System.Convert.ChangeType(value, to);
			return value;
		}

		/// <summary>Calls the named method (0 or 1 parameter); one that returns IEnumerator runs as a coroutine.</summary>
		internal static bool Call(MonoBehaviour b, string name, object[] args)
		{
			int argc = args == null ? 0 : args.Length;
			var m = Find(b.GetType(), name, argc);
			if (m == null && argc == 1) { m = Find(b.GetType(), name, 0); argc = 0; }	// as in Unity, a value may go to a method without parameters
			if (m == null) return false;
			var ps = m.GetParameters();
			object[] call = argc == 0 ? null : args.Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray();
			object result;
			try { result = m.Invoke(b, call); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
			if (result is IEnumerator e2) StartRoutine(b, e2);
			return true;
		}

		internal static void Message(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (var g in targets.ToList())
			{
				if (!g.activeInHierarchy) continue;
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
					if (!b.destroyed && Guard(() => Call(b, method, value == null ? null : new[] { value }))) found = true;
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Coroutine { owner = owner };
			r.stack.Push(e);
			routines.Add(r);
			Resume(r);
			return r;
		}

		static void Resume(Coroutine r)
		{
			r.waitingFor = null;
			while (true)
			{
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy || r.stack.Count == 0) { r.done = true; return; }
				if (r.resumeAt > Time.time + 1e-5f) return;
				var e = r.stack.Peek();
				if (!e.MoveNext()) { r.stack.Pop(); continue; }
				switch (e.Current)
				{
					case WaitForSeconds w: r.resumeAt = Time.time + w.seconds; return;
					case Coroutine c: if (!c.done) { r.waitingFor = c; return; } break;
					case IEnumerator inner: r.stack.Push(inner); break;
					default: return;
				}
			}
		}

		internal static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = Clone(source.transform, null, map);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) Fill(c, (Component)pair.Value, map);
			Awaken();
			return map[original];
		}

		static GameObject Clone(Transform t, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(t.gameObject.name) { tag = t.gameObject.tag, active = t.gameObject.active };
			map[t.gameObject] = g;
			map[t] = g.transform;
			if (parent != null) { g.transform.parent_ = parent; parent.children.Add(g.transform); }
			g.transform.localPosition = t.localPosition; g.transform.localRotation = t.localRotation;
			foreach (var c in t.gameObject.components)
				if (!(c is Transform)) { var n = (Component)Activator.CreateInstance(c.GetType()); g.Attach(n); map[c] = n; }
			foreach (var child in t.children.ToList()) Clone(child, g.transform, map);
			return g;
		}

		/// <summary>
		/// Copies every instance field, public or private, except those declared on MonoBehaviour
		/// itself; Unity's Instantiate copies only serialized fields and leaves the others at their
		/// defaults.
		/// </summary>
		static void Fill(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (var type = from.GetType(); type != typeof(Component) && type != typeof(Object); type = type.BaseType)
				foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (f.DeclaringType != typeof(MonoBehaviour)) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) n.Add(Remap(x, map));
				return n;
			}
			return v;
		}
	}
}
