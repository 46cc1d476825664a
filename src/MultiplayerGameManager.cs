/*
 * Runs a networked match on Unity's legacy networking layer. Players who connect or ask to respawn
 * are queued; after spawnDelay seconds the player prefab is instantiated for each at a weighted
 * random spawn point, and SetOwner is sent to every peer. When a player leaves, the server prunes
 * rankings and the spawn queue, then the leaver's buffered RPCs, network objects and score objects
 * are removed. Rankings travel to other peers as a comma-joined owner string that each receiver
 * maps back to its own score objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MultiplayerGameManager : MonoBehaviour
{
    public GameObject playerPrefab;

    /// <summary>
    /// RandomSpawn sets this and both spawning methods read it straight after, so RandomSpawn must
    /// run first.
    /// </summary>
    private GameObject spawnPoint;

    public GameObject SP1;

    public GameObject SP2;

    public GameObject SP3;

    public GameObject SP4;

    public GameObject SP5;

    public GameObject SP6;

    public List<GameObject> players = new List<GameObject>();

    public GameObject ThisPlayer;

    public MultiplayerPlaneMove PlaneMove;

    public MultiplayerHeliMove HeliMove;

    public LevelSetupManager LSM;

    public GameObject Dpad;

    public List<MultiplayerScore> rankings = new List<MultiplayerScore>();

    /// <summary>
    /// Players waiting to be spawned. Respawn refuses duplicates, and the SpawnPlayer coroutine
    /// drains the list.
    /// </summary>
    public List<NetworkPlayer> SpawnList = new List<NetworkPlayer>();

    /// <summary>
    /// Seconds the SpawnPlayer coroutine waits before spawning. Players queued during the wait are
    /// spawned in the same pass.
    /// </summary>
    public float spawnDelay;

    private int vehicle;

    public bool gyro;

    public Accelero accelero;

    public bool audioOff;

    public GameObject VControls;

    public GameObject RespawningScreen;

    /// <summary>
    /// Lets Dead and Alive switch the overlay only when the state actually changes.
    /// </summary>
    public bool dead;

    public MultiplayerControlsManager MCM;

    /// <summary>
    /// Toggles tilt steering. The accelerometer component and both vehicle movers are set from the
    /// same flag, so they stay in step.
    /// </summary>
    public virtual void Gyro()
    {
        if (!gyro)
        {
            gyro = true;
            accelero.enabled = true;
            this.HeliMove.Gyro = true;
            PlaneMove.Gyro = true;
        }
        else
        {
            gyro = false;
            accelero.enabled = false;
            this.HeliMove.Gyro = false;
            PlaneMove.Gyro = false;
        }
    }

    /// <summary>
    /// AudioListener.pause pauses audio globally. audioOff mirrors it, so the next call flips it
    /// back.
    /// </summary>
    public virtual void Audio()
    {
        if (audioOff == true)
        {
            audioOff = false;
            AudioListener.pause = false;
        }
        else
        {
            audioOff = true;
            AudioListener.pause = true;
        }
    }

    [RPC]
    public virtual void RemoveFromRankings(NetworkPlayer p)
    {
        // Only the server edits rankings; other peers receive them through RefreshRankings.
        if (Network.isServer && rankings != null)
        {
            int index = 0;
            foreach (object entry in rankings)
            {
                MultiplayerScore item = (MultiplayerScore)entry;
                if (item.Owner == p)
                {
                    // The break right after RemoveAt leaves the loop before the enumerator sees
                    // the changed list, which would otherwise throw.
                    rankings.RemoveAt(index);
                    rankings.Sort();
                    networkView.RPC("RefreshRankings", RPCMode.Others, RankedOwners());
                    break;
                }

                index++;
            }
        }
    }

    /// <summary>The ranked players' owners in order, as RefreshRankings reads them (an RPC cannot carry the list).</summary>
    public virtual string RankedOwners()
    {
        // Owners 0, 3 and 5, for example, give "0,3,5".
        return string.Join(",", rankings.ConvertAll(e => e.Owner.ToString()).ToArray());
    }

    [RPC]
    public virtual void RefreshRankings(string r)
    {
        // r is RankedOwners() of the sender: each owner is looked up here.
        rankings = new List<MultiplayerScore>();
        // The outer loop keeps the sender's order: for "0,3", every score owned by player 0 is
        // added before any owned by player 3. Owners with no local score object are skipped.
        foreach (string o in r.Split(','))
            foreach (MultiplayerScore s in FindObjectsOfType(typeof(MultiplayerScore)))
                if (s.Owner.ToString() == o) rankings.Add(s);
    }

    public virtual void Start()
    {
        Network.isMessageQueueRunning = true;
        LSM = (LevelSetupManager)GameObject.FindWithTag("LSM").GetComponent("LevelSetupManager");
    }

    [RPC]
    public virtual void SetupVehicle(int v, GameObject o)
    {
        // Values 0 and 1 both select the F16 setup, and values outside 0 to 3 broadcast nothing.
        // DontRequireReceiver lets children without a matching method ignore the message.
        if (v == 1 || v == 0)
            o.transform.BroadcastMessage("F16", SendMessageOptions.DontRequireReceiver);
        if (v == 2)
            o.transform.BroadcastMessage("Raptor", SendMessageOptions.DontRequireReceiver);
        if (v == 3)
            o.transform.BroadcastMessage("Heli", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Update()
    {
    }

    [RPC]
    public virtual void RemoveFromSpawnList(NetworkPlayer p)
    {
        int index = 0;
        foreach (NetworkPlayer item in SpawnList)
        {
            if (item == p)
            {
                SpawnList.RemoveAt(index);
                SpawnList.Sort();
                break;
            }

            index++;
        }
    }

    public virtual void PlayerDisconnected(NetworkPlayer player)
    {
        if (Network.isServer)
        {
            // Both RPCs target RPCMode.Server, so only the server prunes its rankings and spawn
            // queue. RemoveFromRankings then passes the new rankings on to the others.
            networkView.RPC("RemoveFromRankings", RPCMode.Server, player);
            networkView.RPC("RemoveFromSpawnList", RPCMode.Server, player);
        }

        // Clears the leaver's buffered RPCs so peers that join later do not replay them.
        Network.RemoveRPCs(player);
        // Exceptions from destroying the leaver's objects are caught, so disconnect handling ends
        // without error.
        try
        {
            DestroyPlayer(player);
            Network.DestroyPlayerObjects(player);
        }
        catch (Exception)
        {
        }
    }

    public virtual void PlayerConnected(NetworkPlayer player)
    {
        // Only the server queues spawns for newly connected players.
        if (Network.isServer)
            StartCoroutine("Addtolist", player);
    }

    public virtual void Dead()
    {
        if (!dead)
        {
            dead = true;
            VControls.active = false;
            RespawningScreen.active = true;
            // The controls manager is looked up from the "BC"-tagged object on each death, then
            // its selected weapon is cleared.
            MCM = (MultiplayerControlsManager)GameObject.FindWithTag("BC").GetComponent("MultiplayerControlsManager");
            MCM.ClearSelectedWeapon();
        }
    }

    public virtual void Alive()
    {
        if (dead == true)
        {
            dead = false;
            VControls.active = true;
            RespawningScreen.active = false;
        }
    }

    [RPC]
    public virtual void Respawn(NetworkPlayer p)
    {
        // A player who is already queued is ignored, so repeated respawn requests before the delay
        // ends spawn only one vehicle.
        foreach (NetworkPlayer item in SpawnList)
        {
            if (item == p)
                return;
        }

        MonoBehaviour.print("respawning");
        SpawnList.Add(p);
        StartCoroutine("SpawnPlayer");
    }

    public virtual void Addtolist(NetworkPlayer p)
    {
        SpawnList.Add(p);
        StartCoroutine("SpawnPlayer");
    }

    public virtual IEnumerator SpawnPlayer()
    {
        int index = 0;
        yield return new WaitForSeconds(spawnDelay);
        try
        {
            // Iterates a copy because the loop removes each spawned player from SpawnList. If
            // anything throws, the catch ends the pass and the players not yet reached stay
            // queued.
            foreach (NetworkPlayer p in SpawnList.ToArray())
            {
                // A fresh roll for each player, so queued players can land at different points.
                RandomSpawn();
                GameObject spawnedplayer = (GameObject)Network.Instantiate(playerPrefab, spawnPoint.transform.position, spawnPoint.transform.rotation, 0);
                spawnedplayer.networkView.RPC("SetOwner", RPCMode.All, p);
                SpawnList.Remove(p);
                SpawnList.Sort();
                index++;
            }
        }
        catch (Exception)
        {
        }
    }

    public virtual void ChoosePlayerPrefab(NetworkPlayer p)
    {
    }

    /// <summary>
    /// Spawns at once, without the queue or spawnDelay.
    /// </summary>
    public virtual void SpawnPlayer(NetworkPlayer p)
    {
        RandomSpawn();
        GameObject spawnedplayer = (GameObject)Network.Instantiate(playerPrefab, spawnPoint.transform.position, spawnPoint.transform.rotation, 0);
        spawnedplayer.networkView.RPC("SetOwner", RPCMode.All, p);
    }

    public virtual void DestroyPlayer(NetworkPlayer p)
    {
        Network.RemoveRPCs(p);
        Network.DestroyPlayerObjects(p);
        // Score objects are destroyed through their network view ID, so the removal reaches every
        // peer.
        foreach (MultiplayerScore s in FindObjectsOfType(typeof(MultiplayerScore)))
            if (s.Owner == p) Network.Destroy(s.networkView.viewID);
        if (Network.isServer)
        {
            StartCoroutine("RefreshList");
            if (Network.peerType == NetworkPeerType.Server)
                networkView.RPC("UpdatePlayerList", RPCMode.Others, players);
        }
    }

    public virtual void RefreshList()
    {
        List<GameObject> newlist = new List<GameObject>();
        int index = 0;
        foreach (object entry in players)
        {
            GameObject go = (GameObject)entry;
            // Destroyed Unity objects compare equal to null, so this drops players whose objects
            // are gone.
            if (go != null)
            {
                newlist.Add(go);
            }

            index++;
        }

        players = newlist;
    }

    public virtual void RandomSpawn()
    {
        // The int overload excludes the maximum, so roll is 1 to 124. SP1 gets 14 values, SP2 to
        // SP5 get 20 each and SP6 gets 30; a roll of 40, for example, picks SP3.
        int roll = UnityEngine.Random.Range(1, 125);
        if (roll < 15)
            spawnPoint = SP1;
        if (roll >= 15 && roll < 35)
            spawnPoint = SP2;
        if (roll >= 35 && roll < 55)
            spawnPoint = SP3;
        if (roll >= 55 && roll < 75)
            spawnPoint = SP4;
        if (roll >= 75 && roll < 95)
            spawnPoint = SP5;
        if (roll >= 95 && roll < 125)
            spawnPoint = SP6;
    }

    [RPC]
    public virtual void UpdatePlayerList(List<GameObject> p)
    {
        players = p;
    }

    [RPC]
    public virtual void UpdateSpawnInfo(GameObject p, int v)
    {
        // Spawns that this manager performs afterwards use the prefab given here.
        playerPrefab = p;
        vehicle = v;
    }

    [RPC]
    public virtual void SpawnPlayer(GameObject p, Transform t)
    {
        GameObject go = (GameObject)Network.Instantiate(p, t.transform.position, t.transform.rotation, 0);
    }

    public virtual void SetupGame()
    {
        if (Network.peerType == NetworkPeerType.Server)
        {
            int index = 0;
            GameObject go = null;
            // Each non-null player object is sent to the other peers to instantiate at its
            // transform, and then the list itself is sent so they hold the server's copy.
            foreach (object entry in players)
            {
                GameObject candidate = (GameObject)entry;
                if (candidate == null)
                {
                    continue;
                }

                go = candidate;
                networkView.RPC("SpawnPlayer", RPCMode.Others, go, go.transform);
                index++;
            }
        }

        if (Network.peerType == NetworkPeerType.Server)
            networkView.RPC("UpdatePlayerList", RPCMode.Others, players);
    }

    public virtual void Main()
    {
    }
}
