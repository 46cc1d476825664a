/*
 * Runs the lobby and session flow on Unity's legacy networking. Start and Update alternate between
 * asking the master server for hosts of typeName and, through CheckServer and CheckHostList,
 * picking the first host with a free slot into FoundServer, then showing either the Join or the
 * Start button. Starting or joining parents this object under PersistentParent and loads level 3.
 * Player connect and disconnect callbacks pass the player to MGM and send toast notifications
 * through the Notify RPC. hostList, isRefreshingHostList and FoundServer are the state these
 * methods share.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

[System.Serializable]
public class MultiplayerManager : MonoBehaviour {
	public GameObject MultiplayerTick;
	public GameObject JoinServer;
	public GameObject StartServer;
	public string typeName;
	public string gameName;
	
	/// <summary>
	/// Set by RefreshHostList and cleared by Update once results arrive, so only one host request
	/// is outstanding at a time.
	/// </summary>
	private bool isRefreshingHostList = false;
	/// <summary>
	/// Starts as an empty array so the length checks and the foreach in CheckHostList work before
	/// any poll returns.
	/// </summary>
	private HostData[] hostList = new HostData[0];
	
	public GameObject playerPrefab;
	public GameObject PersistentParent;
	public GameObject MultiplayerGroup;
	public LevelSetupManager LSM;
	public MultiplayerGameManager MGM;
	
	public string lastPlayerToJoin;
	public string lastPlayerToLeave;
	
	/// <summary>
	/// Set by CheckHostList to the first host with a free slot, or null when none has one; JoinGame
	/// connects to it.
	/// </summary>
	public HostData FoundServer;
//----------------------------------------------
	public IEnumerator OnDisconnectedFromServer () {
	
	// The object is unparented before the delay and the reload of level 1, and Start may later
	// move it under the multiplayer group.
	transform.parent = null;
	yield return new WaitForSeconds(0.35f);
	Application.LoadLevel(1);
}

//----------------------------------------------
	public void NetworkLoad () {
		// Start checks this parent after the load to decide whether to move the object under
		// MultiplayerGroup.
		transform.parent = PersistentParent.transform;
		Application.LoadLevel(3);
	}

//----------------------------------------------
	
[RPC]
	public IEnumerator LoadLevel (int level) {
		// When not connected, the coroutine ends without loading anything.
		if (Network.peerType != NetworkPeerType.Disconnected) {
			// Stop receiving messages
			Network.SetSendingEnabled(0, false);
			Network.isMessageQueueRunning = false;

			// Set the network level prefix
			Network.SetLevelPrefix(level);

			// Load the level
			Application.LoadLevel(level);
			// The two frame waits let the level load finish before the message queue and sending
			// resume.
			yield return null; yield return null;

			// Allow receiving data again
			Network.isMessageQueueRunning = true;
			// Now the level has been loaded and we can start sending out data to clients
			Network.SetSendingEnabled(0, true);

			// DontRequireReceiver lets objects without an OnNetworkLoadedLevel handler ignore the
			// message.
			foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
				go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
		}
	}

//----------------------------------------------	
	public void RefreshHostList () {
		if (!isRefreshingHostList) {
			isRefreshingHostList = true;
			MasterServer.RequestHostList(typeName);
			}
		}

//----------------------------------------------
	public void StartServerGame () {
		if(hostList != null && hostList.Length > 0){
			// The host count is appended to make the name distinct, e.g. "Game" with 2 hosts
			// listed becomes "Game2"; repeated calls keep appending.
			gameName += hostList.Length;
			}
			
		NetworkLoad();
		// NAT is used only when the machine has no public address, and InitializeServer applies
		// the same test.
		Network.useNat = !Network.HavePublicAddress();
		// Up to 16 connections on port 25002.
		Network.InitializeServer(16, 25002, !Network.HavePublicAddress());
     	// Registering under typeName lists this server in the results of RefreshHostList on other
     	// machines using the same typeName.
     	MasterServer.RegisterHost(typeName, gameName);
     	
     		// Exceptions from enabling group 0 traffic are caught and ignored, so the registration
     		// above stands either way.
     		try {
			Network.isMessageQueueRunning = true;
       			Network.SetSendingEnabled(Network.player, 0, true);
   			Network.SetReceivingEnabled(Network.player, 0, true);
   		} catch ( Exception e ){}
		
       
		}

//----------------------------------------------
	[RPC]
	public void Notify (string s, bool joining) {
		
		if(joining == true){
			string str = s + " has just joined the game!";
			GameObject.FindWithTag("AMM").BroadcastMessage("ShowToastNotification", str);
			}
			
			if (!joining){
			string str = s + " has just left the game";
			GameObject.FindWithTag("AMM").BroadcastMessage("ShowToastNotification", str);
			}
	}

//----------------------------------------------
	public IEnumerator OnServerInitialized () {
			yield return new WaitForSeconds(0.01f);
			// The GameManager-tagged object is looked up after a short wait, and the server's own
			// player is then spawned.
			MGM = (MultiplayerGameManager)GameObject.FindWithTag ("GameManager").GetComponent ("MultiplayerGameManager");
			MGM.SpawnPlayer(Network.player);
	}

//----------------------------------------------
	[RPC]
	public void GetName () {
		// Runs on the client when the server's OnPlayerConnected calls it, and sends LSM's first
		// name back to the server's SetName.
		networkView.RPC("SetName", RPCMode.Server, LSM.PlayerFirstName);
	}

//----------------------------------------------
	[RPC]
	public void SetName (string name) {
		lastPlayerToJoin = name;
		}

//----------------------------------------------
	public IEnumerator OnPlayerConnected(NetworkPlayer p) {
		MGM.PlayerConnected(p);
		// The new client is asked for its name, and the one-second wait gives SetName time to
		// store the reply before the toast is sent.
		networkView.RPC("GetName", p);
		yield return new WaitForSeconds(1);
		if (lastPlayerToJoin != null || lastPlayerToJoin != string.Empty)
			networkView.RPC("Notify", RPCMode.All, lastPlayerToJoin, true);
		}
		
//----------------------------------------------
	public IEnumerator OnPlayerDisconnected (NetworkPlayer p) {
		
		// MGM is told of the departure before any notification is sent.
		MGM.PlayerDisconnected(p);
		if (lastPlayerToLeave != null || lastPlayerToLeave != string.Empty) {
			networkView.RPC("GetName", p);
			yield return new WaitForSeconds(1);
			if (lastPlayerToLeave != null || lastPlayerToLeave != string.Empty)
				networkView.RPC("Notify", RPCMode.All, lastPlayerToLeave, false);
		}
	}

//----------------------------------------------
	public void JoinGame () {
		// Joining follows the same path as hosting: reparent, load level 3, then connect to
		// FoundServer.
		NetworkLoad();
		Network.useNat = !Network.HavePublicAddress();
		Network.Connect(FoundServer);
		NetworkBegin();
		
		try {
			Network.isMessageQueueRunning = true;
       			Network.SetSendingEnabled(Network.player, 0, true);
   			Network.SetReceivingEnabled(Network.player, 0, true);
   		} catch ( Exception e ){}
       

		}

//----------------------------------------------
	public void NetworkBegin () {
		Network.isMessageQueueRunning = true;
		Network.SetReceivingEnabled(Network.player, 0, true);
		Network.SetSendingEnabled(Network.player, 0, true);
		Network.isMessageQueueRunning = true;
	}

//----------------------------------------------
	public void HideBtns () {
		
		// Both buttons stay hidden until CheckServer decides which one to show.
		JoinServer.gameObject.active = false;
		StartServer.gameObject.active = false;
	}
	
//----------------------------------------------
 	public void OnLevelWasLoaded(int level)
  	{
	// LSM is looked up again after every level load, because the previous scene's object no longer
	// exists.
	LSM = (LevelSetupManager)GameObject.FindWithTag ("LSM").GetComponent ("LevelSetupManager");
  	}

//----------------------------------------------
    	public void Start () {
    		PersistentParent = GameObject.FindWithTag("Persistent");
    		if ((GameObject.FindWithTag("Group_Multiplayer")))
    			MultiplayerGroup = GameObject.FindWithTag("Group_Multiplayer");
    		// Outside level 3, if the object is still under the persistent parent, it moves under
    		// the multiplayer group when one exists.
    		if (Application.loadedLevel != 3 && transform.parent == PersistentParent.transform && MultiplayerGroup != null)
    			transform.parent = MultiplayerGroup.transform;
    		
    		HideBtns();
    		StartCoroutine(CheckServer());
    	}
   
//----------------------------------------------
   	public void Update () {
   		// Only in level 1: once a refresh returns hosts, the flag is cleared and CheckServer runs
   		// again, and that refreshes again, so checks repeat about every five seconds.
   		if (isRefreshingHostList && MasterServer.PollHostList().Length > 0 && Application.loadedLevel == 1) {
			isRefreshingHostList = false;
			hostList = MasterServer.PollHostList();
			StartCoroutine("CheckServer");
		}
		
		
   		}   
   
//----------------------------------------------
	public void CheckHostList () {
		
		int count = 0;
		foreach (HostData host in hostList) {
			// A full host clears FoundServer, and the first host with a free slot is kept and ends
			// the loop; e.g. limit 4 with counts [4,2,1] gives hostList[1].
			if (host.connectedPlayers >= host.playerLimit) {
				FoundServer = null;
				}
				else if (host.connectedPlayers < host.playerLimit) {
				FoundServer = hostList[count];
				break;
				}
			count++;
		}
   	}
   
//----------------------------------------------
   	public IEnumerator CheckServer () {
   		RefreshHostList();
   		// The five-second wait gives the master server time to answer before the hosts are
   		// checked.
   		yield return new WaitForSeconds(5);
   		StartCoroutine("CheckHostList");
   		
   		// With no hosts or no free slot, the Start button is shown; otherwise the Join button is
   		// shown.
   		if (hostList == null || hostList.Length <= 0 || FoundServer == null) {
   			MultiplayerTick.BroadcastMessage("No");
   			JoinServer.gameObject.active = false;
			StartServer.gameObject.active = true;
   			}
   			else {
   				MultiplayerTick.BroadcastMessage("Yes");
    				JoinServer.gameObject.active = true;
				StartServer.gameObject.active = false;
   				}
   		}
   
//----------------------------------------------
	public void Main () {}
}
