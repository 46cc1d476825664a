// Stand-in for Unity's legacy networking (Network, NetworkView, RPCs, BitStream, MasterServer): one
// process, no sockets; this peer's side only (no game server is rebuilt), plus host calls for remote peers
// and for the part the server of a joined game plays for this peer.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected, Server, Client }
	public enum NetworkConnectionError { NoError }
	public enum RPCMode { Server, Others, All }

	[AttributeUsage(AttributeTargets.Method)]
	public class RPC : Attribute { }

	public struct NetworkPlayer : IComparable<NetworkPlayer>
	{
		internal int index;
		internal NetworkPlayer(int index) { this.index = index; }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override bool Equals(object o) { return o is NetworkPlayer p && p.index == index; }
		public override int GetHashCode() { return index; }
		public int CompareTo(NetworkPlayer other) { return index.CompareTo(other.index); }
		public override string ToString() { return index.ToString(); }
	}

	public struct NetworkViewID
	{
		internal int id;
		static int last;
		internal static NetworkViewID Next() { return new NetworkViewID { id = ++last }; }
	}

	/// <summary>
	/// Carries nothing here, whereas Unity's version holds the sender, timestamp and network view
	/// of the message.
	/// </summary>
	public struct NetworkMessageInfo { }

	public class BitStream
	{
		internal BitStream(bool writing) { isWriting = writing; }
		public bool isWriting { get; }
		/// <summary>Only written here: no peer reads it.</summary>
		public void Serialize(ref Vector3 value) { }
	}

	public class NetworkView : Behaviour
	{
		public NetworkPlayer owner;
		public NetworkViewID viewID = NetworkViewID.Next();
		internal bool instantiated;
		public bool isMine { get { return owner == Network.player; } }

		/// <summary>The argument types an RPC can carry; with any other, Unity sends nothing and logs an error.</summary>
		static readonly Type[] sendable = { typeof(int), typeof(float), typeof(bool), typeof(string), typeof(NetworkPlayer), typeof(NetworkViewID), typeof(Vector3), typeof(Quaternion) };
		static bool Sendable(string name, object[] args)
		{
			var bad = (args ?? new object[0]).FirstOrDefault(a => a != null && !sendable.Contains(a.GetType()));
			if (bad != null) Debug.LogError("RPC " + name + " failed: " + bad.GetType().Name + " is not a valid RPC parameter");
			return bad == null;
		}

		public static NetworkView Find(NetworkViewID viewID) { return Network.Views().FirstOrDefault(v => v.viewID.id == viewID.id); }

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (!Sendable(name, args)) return;
			if (mode == RPCMode.All || mode == RPCMode.Server && Network.isServer) Run(name, args);
			else Debug.Log("RPC " + name + " sent to " + mode.ToString().ToLower());
		}

		public void RPC(string name, NetworkPlayer target, params object[] args)
		{
			if (!Sendable(name, args)) return;
			if (target == Network.player) Run(name, args);
			else Debug.Log("RPC " + name + " sent to player " + target);
		}

		/// <summary>Calls the [RPC] method on every script of this object, picked by argument count.</summary>
		void Run(string name, object[] args)
		{
			args = args ?? new object[0];
			bool found = false;
			foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList())
			{
				if (b.destroyed || !(Engine.Find(b.GetType(), name, args.Length)?.IsDefined(typeof(RPC), true) ?? false)) continue;
				if (Engine.Call(b, name, args)) found = true;
			}
			if (!found) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + gameObject.name + "'");
		}
	}

	public static class Network
	{
		static NetworkPeerType peer;
		static NetworkPlayer me = new NetworkPlayer(-1);
		static int lastPlayer;
		internal static int serverPort, limit;
		static HostData joined;
		internal static readonly List<NetworkPlayer> remotes = new List<NetworkPlayer>();
		static List<(string message, object arg)> events = new List<(string, object)>();

		public static bool useNat;
		public static bool isMessageQueueRunning = true;
		public static NetworkPeerType peerType { get { return peer; } }
		public static bool isServer { get { return peer == NetworkPeerType.Server; } }
		public static bool isClient { get { return peer == NetworkPeerType.Client; } }
		public static NetworkPlayer player { get { return me; } }

		/// <summary>Loopback only: no public address, so the scripts ask for NAT.</summary>
		public static bool HavePublicAddress() { return false; }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			// Always succeeds and ignores the useNat argument, whereas Unity can return a
			// connection error and uses the flag for NAT punchthrough.
			peer = NetworkPeerType.Server; me = new NetworkPlayer(0); serverPort = listenPort; limit = connections;
			events.Add(("OnServerInitialized", null));
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData host)
		{
			joined = host;
			host.connectedPlayers++;
			return Connect(host.ip?.FirstOrDefault() ?? "127.0.0.1", host.port);
		}

		public static NetworkConnectionError Connect(string ip, int port)
		{
			// Always succeeds here, whereas in Unity a connection attempt can fail, and then
			// OnFailedToConnect is sent instead of OnConnectedToServer.
			peer = NetworkPeerType.Client; me = new NetworkPlayer(++lastPlayer);
			Debug.Log("Connected to " + ip + ":" + port + " as player " + me);
			events.Add(("OnConnectedToServer", null));
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			if (peer == NetworkPeerType.Disconnected) return;
			if (isServer) MasterServer.Drop();
			if (joined != null) { joined.connectedPlayers--; joined = null; }
			peer = NetworkPeerType.Disconnected; me = new NetworkPlayer(-1); remotes.Clear();
			events.Add(("OnDisconnectedFromServer", null));
		}

		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
			if (target == me) Disconnect();
			else if (isServer && remotes.Contains(target)) RemoteLeave(target);
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			Object copy = Object.Instantiate(prefab, position, rotation);
			GameObject go = copy as GameObject ?? ((Component)copy).gameObject;
			if (go.GetComponent<NetworkView>() == null) go.AddComponent<NetworkView>();
			foreach (var v in go.transform.Tree().SelectMany(t => t.gameObject.components.OfType<NetworkView>()))
			{
				v.owner = me; v.viewID = NetworkViewID.Next(); v.instantiated = true;
			}
			return copy;
		}

		/// <summary>
		/// Only destroys the local object, whereas Unity also destroys it on every other peer and
		/// drops its buffered instantiation.
		/// </summary>
		public static void Destroy(GameObject go) { Object.Destroy(go); }
		public static void Destroy(NetworkViewID viewID)
		{
			foreach (var v in Views().Where(v => v.viewID.id == viewID.id)) Object.Destroy(v.gameObject);
		}
		/// <summary>Destroys the objects this player made with Network.Instantiate.</summary>
		public static void DestroyPlayerObjects(NetworkPlayer p)
		{
			foreach (var v in Views().Where(v => v.instantiated && v.owner == p)) Object.Destroy(v.gameObject);
		}
		/// <summary>
		/// Both overloads are empty because this stub keeps no buffered RPCs, whereas Unity removes
		/// the buffered calls of that player or view.
		/// </summary>
		public static void RemoveRPCs(NetworkPlayer p) { }
		public static void RemoveRPCs(NetworkViewID viewID) { }

		/// <summary>
		/// This and the three methods below do nothing here, whereas in Unity they change the level
		/// prefix and filter sending and receiving by group.
		/// </summary>
		public static void SetLevelPrefix(int prefix) { }
		public static void SetSendingEnabled(int group, bool enabled) { }
		public static void SetSendingEnabled(NetworkPlayer p, int group, bool enabled) { }
		public static void SetReceivingEnabled(NetworkPlayer p, int group, bool enabled) { }

		/// <summary>Host call: a remote player connects to this server (OnPlayerConnected next frame).</summary>
		public static NetworkPlayer RemoteJoin()
		{
			if (!isServer) { Debug.LogError("RemoteJoin: this peer is not a server"); return new NetworkPlayer(-1); }
			var p = new NetworkPlayer(++lastPlayer);
			remotes.Add(p);
			events.Add(("OnPlayerConnected", p));
			return p;
		}

		/// <summary>Host call: a remote player leaves this server (OnPlayerDisconnected next frame).</summary>
		public static void RemoteLeave(NetworkPlayer p)
		{
			if (remotes.Remove(p)) events.Add(("OnPlayerDisconnected", p));
		}

		/// <summary>Host call: runs what the server of the game this peer joined would run there, as that server.</summary>
		public static void AsServer(Action serverPart)
		{
			var was = peer;
			peer = NetworkPeerType.Server;
			try { serverPart(); } finally { peer = was; }
		}

		internal static IEnumerable<NetworkView> Views()
		{
			return Engine.Scene.ToList().SelectMany(g => g.components.OfType<NetworkView>()).Where(v => !v.destroyed).ToList();
		}

		/// <summary>Sends a network message to every script of the active scene objects, with the argument
		/// when the script's method takes it.</summary>
		static void Send(string message, object arg)
		{
			foreach (var g in Engine.Scene.ToList())
				if (g.activeInHierarchy)
					foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
					{
						if (b.destroyed) continue;
						var m = arg == null ? null : Engine.Find(b.GetType(), message, 1);
						if (m != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) Engine.Call(b, message, new[] { arg });
						else Engine.Call(b, message, null);
					}
		}

		/// <summary>Each frame: deliver last frame's network messages, then serialize this peer's views.</summary>
		internal static void Pump()
		{
			var now = events;
			events = new List<(string, object)>();
			foreach (var e in now) Send(e.message, e.arg);
			if (peer == NetworkPeerType.Disconnected) return;
			var info = new NetworkMessageInfo();
			foreach (var g in Engine.Scene.ToList())
			{
				if (!g.activeInHierarchy || !g.components.OfType<NetworkView>().Any(v => v.enabled && !v.destroyed && v.isMine)) continue;
				var stream = new BitStream(true);
				foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
					if (b.enabled && !b.destroyed) Engine.Call(b, "OnSerializeNetworkView", new object[] { stream, info });
			}
		}

		internal static void Reset()
		{
			peer = NetworkPeerType.Disconnected; me = new NetworkPlayer(-1);
			lastPlayer = 0; serverPort = 0; limit = 0; joined = null;
			remotes.Clear(); events.Clear();
			useNat = false; isMessageQueueRunning = true;
			MasterServer.Reset();
		}
	}

	public class HostData
	{
		public string gameType, gameName;
		public string[] ip;
		public int port, connectedPlayers, playerLimit;
	}

	public static class MasterServer
	{
		static readonly List<HostData> hosts = new List<HostData>();
		static HostData mine;
		static string requested;

		public static void RegisterHost(string gameType, string gameName)
		{
			if (!Network.isServer) { Debug.LogError("RegisterHost: the server is not initialized"); return; }
			Drop();
			mine = new HostData { gameType = gameType, gameName = gameName, ip = new[] { "127.0.0.1" }, port = Network.serverPort, playerLimit = Network.limit };
			hosts.Add(mine);
		}

		public static void UnregisterHost() { Drop(); }

		public static void RequestHostList(string gameType) { requested = gameType; }

		/// <summary>The hosts of the requested type registered now (the answer arrives at once).</summary>
		public static HostData[] PollHostList()
		{
			if (mine != null) mine.connectedPlayers = 1 + Network.remotes.Count;
			return hosts.Where(h => requested != null && h.gameType == requested).ToArray();
		}

		/// <summary>Host call: a game hosted elsewhere appears in the list (one player, room for 16).</summary>
		public static HostData HostElsewhere(string gameType, string gameName)
		{
			var h = new HostData { gameType = gameType, gameName = gameName, ip = new[] { "127.0.0.1" }, port = 25003 + hosts.Count, connectedPlayers = 1, playerLimit = 16 };
			hosts.Add(h);
			return h;
		}

		internal static void Drop() { if (mine != null) hosts.Remove(mine); mine = null; }
		internal static void Reset() { hosts.Clear(); mine = null; requested = null; }
	}
}
