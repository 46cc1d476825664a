using UnityEngine;
using System.Collections;

/// <summary>
/// The menu's LAN game (tag LAN). MenuControl sends StartServer or JoinServer, and the multiplayer
/// controls send Quit. It rides under the persistent parent into level 3, as MultiplayerManager does
/// online.
/// </summary>
[System.Serializable]
public class LanManager : MonoBehaviour {
	public string serverAddress = "127.0.0.1";
	public int port = 25002;
	public MultiplayerGameManager MGM;

//----------------------------------------------
	public void NetworkLoad () {
		transform.parent = GameObject.FindWithTag("Persistent").transform;
		Application.LoadLevel(3);
	}

//----------------------------------------------
	public void StartServer () {
		NetworkLoad();
		Network.InitializeServer(16, port, false);
	}

//----------------------------------------------
	public void JoinServer () {
		NetworkLoad();
		Network.Connect(serverAddress, port);
	}

//----------------------------------------------
	public IEnumerator OnServerInitialized () {
		// The short wait lets the freshly loaded level's game manager be found by tag.
		yield return new WaitForSeconds(0.01f);
		MGM = (MultiplayerGameManager)GameObject.FindWithTag("GameManager").GetComponent("MultiplayerGameManager");
		MGM.SpawnPlayer(Network.player);
	}

//----------------------------------------------
	// The server spawns and removes the other players' aircraft.
	public void OnPlayerConnected (NetworkPlayer p) {
		MGM.PlayerConnected(p);
	}

	public void OnPlayerDisconnected (NetworkPlayer p) {
		MGM.PlayerDisconnected(p);
	}

//----------------------------------------------
	public void Quit () {
		Network.Disconnect();
	}

//----------------------------------------------
	public void OnDisconnectedFromServer () {
		// Detached first so this object goes with the scene instead of surviving into the menu.
		transform.parent = null;
		Application.LoadLevel(1);
	}
}
