/*
 * Plays the multiplayer paths through the host: the online lobby and quick join, the LAN server
 * and client, the match in level 3, and multiplayer weapons and damage. Boot opens the menu's
 * multiplayer screen, HostLan starts a LAN server from it and gives the level 0.6 s to load, and
 * Join has the host's "join" command add a remote player, then waits out the game manager's
 * spawnDelay so that player's aircraft exists. Players collects every MultiplayerScore in the
 * scene, and Mine and Other split them by whether Owner is the local Network.player; both use
 * Single, so they throw unless exactly one matches. Logged searches the engine's log for a
 * substring.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Steps;

/// <summary>The online lobby, the LAN game and the multiplayer match (J21-J25): the host's menu and level 3.</summary>
[Collection("engine")]
public class MultiplayerTests
{
	/// <summary>Boots and opens the menu's multiplayer screen.</summary>
	static void Boot()
	{
		Host.Boot(null);
		Host.Tap("Btn_Play");
		Host.Tap("Btn_Multiplayer");
	}

	static MultiplayerGameManager GM { get { return GameObject.FindWithTag("GameManager").GetComponent<MultiplayerGameManager>(); } }
	static MultiplayerScore[] Players() { return GameObject.FindObjectsOfType(typeof(MultiplayerScore)).Cast<MultiplayerScore>().ToArray(); }
	static MultiplayerScore Mine() { return Players().Single(p => p.Owner == Network.player); }
	static MultiplayerScore Other() { return Players().Single(p => p.Owner != Network.player); }
	static bool Logged(string text) { return Engine.Log.Any(l => l.Contains(text)); }

	/// <summary>Hosts a LAN match from the menu, with the vehicle button and the camouflage taps given.</summary>
	static void HostLan(string vehicle = null, int camoTaps = 0)
	{
		Boot();
		Host.Tap("Btn_Lan");
		if (vehicle != null) Host.Tap(vehicle);
		for (int i = 0; i < camoTaps; i++) Host.Tap("Btn_Camo");
		Host.Tap("Btn_StartServer");
		Engine.Run(0.6f);
	}

	/// <summary>A remote player joins; the server spawns it after spawnDelay.</summary>
	static MultiplayerScore Join()
	{
		Host.Command("join");
		// Returns the last MultiplayerScore found, taken to be the aircraft just spawned.
		Engine.Run(GM.spawnDelay + 0.1f);
		return Players().Last();
	}

	/// <summary>Puts the own aircraft where it is about to meet the other (pinned at its last synced point).</summary>
	static void Aim(MultiplayerScore me, Vector3 from, Vector3 at)
	{
		me.transform.position = from;
		// LookAt points the aircraft at the given spot, so a shot fired next heads there.
		me.transform.LookAt(at);
	}

	// ---- J21 online lobby ----

	[Fact]
	public void OnlineLobbyHostsWhenNoServerIsListedAndBackToMenuEndsTheGame()
	{
		Boot();
		Host.Tap("Btn_Online");
		// After 5 s with no server listed, the tick reads No and there is no quick-join button.
		Engine.Run(5);
		Assert.Equal("No", Sprite("MultiplayerTick"));
		Assert.Null(Host.Find("Btn_QuickJoin"));
		Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception"));
		Host.Tap("Btn_StartServer");
		Engine.Run(0.6f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(Network.isServer);
		// The started server loads level 3 and lists one game named "Game".
		Assert.Equal("Game", MasterServer.PollHostList().Single().gameName);
		Assert.True(Mine().Activated);

		Join();
		Assert.True(Logged("RPC GetName sent to player 1"));
		// The name between "toast" and "has" is empty, since the joining player sent none.
		Assert.True(Logged("toast  has just joined the game!"));
		Host.Command("leave");
		// 1.1 s after the leave, only the own aircraft remains.
		Engine.Run(1.1f);
		Assert.Single(Players());
		Assert.True(Logged("toast  has just left the game"));

		// Escape opens the pause menu, whose BackToMenu returns to level 1, disconnects and
		// removes the listing.
		Host.Command("key escape");
		Host.Tap("BackToMenu");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		Assert.Empty(MasterServer.PollHostList());
	}

	/// <summary>The lobby picks the first listed game with room; with every game full it offers hosting.</summary>
	[Fact]
	public void QuickJoinJoinsTheFirstListedGameWithRoom()
	{
		Boot();
		// This game is listed with its player limit already reached, so quick join must pass over
		// it.
		var full = MasterServer.HostElsewhere(Host.Lobby, "Full");
		full.connectedPlayers = full.playerLimit;
		Host.Tap("Btn_Online");
		Engine.Run(5);
		Assert.Equal("No", Sprite("MultiplayerTick"));
		Assert.NotNull(Host.Find("Btn_StartServer"));

		var free = MasterServer.HostElsewhere(Host.Lobby, "Free");
		// After another 5.1 s the list includes the free game, so the tick turns to Yes and
		// hosting is no longer offered.
		Engine.Run(5.1f);
		Assert.Equal("Yes", Sprite("MultiplayerTick"));
		Assert.Null(Host.Find("Btn_StartServer"));
		Host.Tap("Btn_QuickJoin");
		Engine.Run(0.6f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(Network.isClient);
		// Joining raises the free game to 2 players and leaves the full one unchanged.
		Assert.Equal(2, free.connectedPlayers);
		Assert.Equal(full.playerLimit, full.connectedPlayers);
	}

	// ---- J22 LAN game ----

	[Fact]
	public void LanStartsAServerJoinsTheSetAddressAndQuits()
	{
		HostLan();
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(Network.isServer);
		Assert.True(Mine().Activated);
		// The LAN object hangs under a Persistent-tagged parent, and after the return to the menu
		// exactly one exists, not a second copy.
		Assert.Equal("Persistent", GameObject.FindWithTag("LAN").transform.parent.tag);

		Host.Command("key escape");
		Host.Tap("BackToMenu");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		Assert.Single(GameObject.FindGameObjectsWithTag("LAN"));

		Host.Tap("Btn_Play");
		Host.Tap("Btn_Multiplayer");
		Host.Tap("Btn_Lan");
		Host.Tap("Btn_QuickJoin");
		Engine.Run(0.6f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(Network.isClient);
		Assert.True(Logged("Connected to 127.0.0.1:25002"));
	}

	/// <summary>The server of the game joined spawns the client's aircraft after spawnDelay; it is the client's own.</summary>
	[Fact]
	public void AClientGetsItsOwnAircraftFiresAndGoesBackToTheMenu()
	{
		Boot();
		Host.Tap("Btn_Lan");
		Host.Tap("Btn_QuickJoin");
		Engine.Run(0.6f);
		// Nothing is spawned when level 3 loads; the client's aircraft appears only after
		// spawnDelay.
		Assert.Empty(Players());
		Engine.Run(GM.spawnDelay);
		var me = Mine();
		Assert.True(me.Activated);
		Assert.Same(me.transform, Camera.main.GetComponent<CameraSmoothFollow>().target);
		Engine.Log.Clear();
		Host.Tap("SelectBullets");
		Host.Command("hold FireWeapon 0.5");
		// The bullets fired in multiplayer are MultiplayerRocket objects.
		Assert.NotEmpty(GameObject.FindObjectsOfType(typeof(MultiplayerRocket)));
		Assert.DoesNotContain(Engine.Log, l => l.Contains("Exception"));

		Host.Command("key escape");
		Host.Tap("BackToMenu");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
	}

	// ---- J23 the match ----

	[Fact]
	public void MatchGivesEachPlayerItsVehicleAndTheOwnOneTheControlsAndRespawnsTheDead()
	{
		// Three camo taps from 1 select the fourth camouflage, which the helicopter mesh then
		// wears as CamoMat4.
		HostLan("Btn_Heli", 3);
		var me = Mine();
		var sp = new[] { GM.SP1, GM.SP2, GM.SP3, GM.SP4, GM.SP5, GM.SP6 };
		// The own aircraft starts within 20 of one of the six spawn points.
		Assert.Contains(sp, p => Vector3.Distance(p.transform.position, me.transform.position) < 20);
		Assert.True(me.Heli.active && me.hm.enabled);
		Assert.False(me.F16.active || me.pm.enabled);
		Assert.Same(me.CamoMat4, me.HeliMesh.renderer.material);
		Assert.Same(me.transform, Camera.main.GetComponent<CameraSmoothFollow>().target);
		Assert.Same(me.pv, GameObject.FindWithTag("BC").GetComponent<MultiplayerControlsManager>().pv);
		Assert.Equal("Player", me.pt.tag);

		Host.Command("join");
		// The joining player is not spawned 0.2 s before spawnDelay but is by 0.1 s after.
		Engine.Run(GM.spawnDelay - 0.2f);
		Assert.Single(Players());
		Engine.Run(0.3f);
		var other = Other();
		Assert.False(other.Activated);
		Assert.Equal("Enemy", other.pt.tag);
		// The other copy is not the own one, so it is tagged Enemy and stays at the origin.
		Assert.Equal(Vector3.zero, other.transform.position);

		// The other's rocket hits: the own aircraft explodes, the respawning screen shows, then it comes back.
		me.networkView.RPC("Damage", RPCMode.All, 100, other.networkView.viewID);
		Engine.Frame();
		Assert.Equal(1, other.score);
		Assert.Same(other, Players().Single());
		Assert.NotNull(Host.Find("Explosion(Clone)"));
		Assert.True(GM.RespawningScreen.active);
		Assert.False(GM.VControls.active);
		// After spawnDelay the own aircraft is back, and the controls replace the respawning
		// screen.
		Engine.Run(GM.spawnDelay);
		Assert.True(Mine().Activated);
		Assert.False(GM.RespawningScreen.active);
		Assert.True(GM.VControls.active);

		Host.Command("leave");
		Assert.Same(Mine(), Players().Single());
	}

	[Fact]
	public void SpawnPointsAreDrawnInBandsOfOneTo124()
	{
		HostLan();
		var sp = new[] { GM.SP1, GM.SP2, GM.SP3, GM.SP4, GM.SP5, GM.SP6 };
		var used = new System.Collections.Generic.HashSet<int>();
		for (int seed = 0; seed < 30; seed++)
		{
			// Reseeding makes this draw the same one SpawnPlayer makes next; Range(1, 125) gives 1
			// to 124, and the edges 15, 35, 55, 75 and 95 split it into six bands, for example n =
			// 40 gives band 2, SP3.
			Random.seed = seed;
			int n = Random.Range(1, 125);
			int band = n < 15 ? 0 : n < 35 ? 1 : n < 55 ? 2 : n < 75 ? 3 : n < 95 ? 4 : 5;
			Random.seed = seed;
			GM.SpawnPlayer(Network.player);
			Assert.Equal(sp[band].transform.position, Players().Last().transform.position);
			used.Add(band);
		}
		// Across 30 seeds all six bands come up.
		Assert.Equal(6, used.Count);
	}

	/// <summary>A respawn request is queued once per player; a player who leaves meanwhile is not spawned.</summary>
	[Fact]
	public void RespawnQueuesEachPlayerOnceAndDropsOneWhoLeaves()
	{
		HostLan();
		var p = Join().Owner;
		// The second request for the same player is dropped, so only one entry is queued.
		GM.networkView.RPC("Respawn", RPCMode.Server, p);
		GM.networkView.RPC("Respawn", RPCMode.Server, p);
		Assert.Single(GM.SpawnList);
		Engine.Run(GM.spawnDelay + 0.1f);
		Assert.Empty(GM.SpawnList);
		// The player now owns two aircraft, the joined one and the respawned one.
		Assert.Equal(2, Players().Count(s => s.Owner == p));

		GM.networkView.RPC("Respawn", RPCMode.Server, p);
		// Leaving clears the player's queued respawn, so nothing spawns for them after spawnDelay.
		Host.Command("leave");
		Assert.Empty(GM.SpawnList);
		Engine.Run(GM.spawnDelay + 0.1f);
		Assert.Same(Mine(), Players().Single());
	}

	/// <summary>A player who joins while another waits to be spawned is spawned with that one.</summary>
	[Fact]
	public void PlayersWaitingTogetherAreSpawnedTogether()
	{
		HostLan();
		Host.Command("join");
		// The second player joins 1 s before the first is due and is spawned in the same batch 1.1
		// s later.
		Engine.Run(GM.spawnDelay - 1);
		Host.Command("join");
		Engine.Run(1.1f);
		Assert.Empty(GM.SpawnList);
		Assert.Equal(3, Players().Length);
	}

	[Fact]
	public void RankingsPutTheHighestScoreFirstAndDropALeavingPlayer()
	{
		HostLan();
		Join();
		Join();
		var me = Mine();
		var others = Players().Where(p => p != me).ToArray();
		others[0].score = 5;
		others[1].score = 1;
		GM.rankings.AddRange(others);
		var gui = GameObject.FindWithTag("ScoreGUI").GetComponent<ScoreGUI>();
		// UpdateScore adds 3 each time: the first call places the own aircraft between 5 and 1,
		// the second passes 5; gui.Score follows its zero-based rank, 1 and then 0.
		me.UpdateScore(3);
		Assert.Equal(new[] { others[0], me, others[1] }, GM.rankings);
		Assert.Equal(1, gui.Score);
		Assert.True(Logged("RPC RefreshRankings sent to others"));
		Assert.False(Logged("is not a valid RPC parameter"));
		me.UpdateScore(3);
		Assert.Equal(new[] { me, others[0], others[1] }, GM.rankings);
		Assert.Equal(0, gui.Score);

		// Removing a leaving player's entry also sends the refreshed rankings to the others.
		GM.RemoveFromRankings(others[0].Owner);
		Assert.Equal(new[] { me, others[1] }, GM.rankings);
		Assert.True(Logged("RPC RefreshRankings sent to others"));
	}

	/// <summary>The RPCs no script calls: SetupVehicle through VehicleSetupManager, UpdateSpawnInfo and SetupGame (whose
	/// GameObject and list arguments no RPC can carry).</summary>
	[Fact]
	public void UncalledRpcsSetUpAVehicleChangeTheSpawnPrefabAndSendTheGame()
	{
		HostLan();
		var me = Mine();
		// Setup for vehicle 2 shows the Raptor with the plane movement and turns
		// VehicleSetupManager off once the vehicle's scripts are enabled.
		GM.SetupVehicle(2, me.gameObject);
		Assert.True(me.Raptor.active && me.pm.enabled);
		Assert.False(me.F16.active || me.Heli.active || me.hm.enabled);
		Assert.False(me.GetComponent<VehicleSetupManager>().enabled);
		Assert.True(me.pv.enabled && me.wc.enabled && me.GetComponent<MultiplayerDamageManager>().enabled);

		// A renamed copy of the player prefab becomes the spawn prefab, so the next join spawns a
		// "Variant(Clone)".
		var variant = (GameObject)Object.Instantiate(GM.playerPrefab, Vector3.zero, Quaternion.identity);
		variant.name = "Variant";
		GM.UpdateSpawnInfo(Engine.Prefab(variant), 3);
		Assert.Equal("Variant(Clone)", Join().gameObject.name);

		GM.players.Add(me.gameObject);
		// SetupGame's RPCs fail because neither a GameObject nor a list can be an RPC argument;
		// the failures appear in the log.
		GM.SetupGame();
		Assert.True(Logged("RPC SpawnPlayer failed: GameObject is not a valid RPC parameter"));
		Assert.True(Logged("RPC UpdatePlayerList failed: List`1 is not a valid RPC parameter"));
	}

	// ---- J24 flying and controls ----

	[Fact]
	public void OwnJetFliesFromTheDpadAndTheControlsSetSpeedSelectAndFire()
	{
		HostLan();
		var me = Mine();
		var bc = GameObject.FindWithTag("BC").GetComponent<MultiplayerControlsManager>();
		Host.Command("hold DpadUp 0.3");
		// Holding up for 0.3 s pitches the nose 10 to 90 degrees.
		Assert.InRange(me.transform.eulerAngles.x, 10, 90);
		Engine.Run(0.3f);
		Host.Tap("SpeedUp");
		Assert.True(me.pm.SpeedUp);
		// SpeedUp lifts the speed above 700 and switches the speedometer sprite.
		Assert.True(me.pm.speed > 700);
		Assert.Equal("SpeedUp", Sprite("Speedometer"));
		Host.Tap("SelectBullets");
		Assert.Same(me.pv.Bullets, me.pv.SelectedWeapon);
		Assert.True(bc.BulletsGlowL.active);
		Assert.False(bc.RocketGlowL.active);

		var gun = GameObject.FindWithTag("MGAudio").audio;
		Host.Tap(Host.Find("FireWeapon"));
		Engine.Run(0.3f);
		Assert.True(me.pv.firingbullets);
		// While the burst runs the gun sound plays at a raised pitch, and every bullet belongs to
		// the own aircraft and its network view.
		Assert.True(gun.isPlaying && gun.pitch > 1);
		var bullets = GameObject.FindObjectsOfType(typeof(MultiplayerRocket)).Cast<MultiplayerRocket>().ToArray();
		Assert.NotEmpty(bullets);
		Assert.All(bullets, b => Assert.True(b.Owner == me.gameObject && b.networkView.isMine));
		Engine.Run(1);
		Assert.False(me.pv.firingbullets);
		// The gun sound was started once for the burst, so its (1 s) clip is over.
		Assert.False(gun.isPlaying);
	}

	/// <summary>Turning the device switches the pad once per turn, not every frame it is held.</summary>
	[Fact]
	public void TurningTheDeviceSwitchesThePadOncePerTurn()
	{
		HostLan();
		var bc = GameObject.FindWithTag("BC").GetComponent<MultiplayerControlsManager>();
		Host.Tap("SelectRocket");
		Engine.Log.Clear();
		// Each orientation is held for 0.5 s yet logged once, and the selected rocket's glow moves
		// to the new pad.
		Input.deviceOrientation = DeviceOrientation.Portrait;
		Engine.Run(0.5f);
		Assert.Single(Engine.Log, l => l == "portrait mode");
		Assert.True(bc.VCP.active && bc.RocketGlowP.active && !bc.VCL.active);
		Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
		Engine.Run(0.5f);
		Assert.Single(Engine.Log, l => l == "landscape mode");
		Assert.True(bc.VCL.active && bc.RocketGlowL.active && !bc.VCP.active);
	}

	/// <summary>After a long hold of the fire button a single tap still fires a whole burst.</summary>
	[Fact]
	public void AFullBurstFollowsALongHoldOfFire()
	{
		HostLan();
		Host.Tap("SelectBullets");
		Host.Command("hold FireWeapon 4");
		// Holding fire for 4 s and waiting 4.5 s leaves no bullet flying; a single tap then fires
		// four within 0.2 s.
		Engine.Run(4.5f);
		Assert.Empty(GameObject.FindObjectsOfType(typeof(MultiplayerRocket)));
		Host.Tap("FireWeapon");
		Engine.Run(0.2f);
		Assert.Equal(4, GameObject.FindObjectsOfType(typeof(MultiplayerRocket)).Length);
	}

	/// <summary>Another player's plane spawning leaves the own plane's speed as it was.</summary>
	[Fact]
	public void AnotherPlaneSpawningKeepsTheOwnSpeed()
	{
		HostLan();
		var me = Mine();
		Host.Command("join");
		Engine.Run(GM.spawnDelay - 1);
		// Holding SpeedUp for 0.8 s brings the own speed to 800 before the other player spawns.
		Host.Command("hold SpeedUp 0.8");
		Assert.Single(Players());
		Assert.Equal(800, me.pm.speed);
		while (Players().Length < 2) Engine.Frame();
		Assert.Equal(800, me.pm.speed);
	}

	[Fact]
	public void HeliTiltsAndSpinsItsRotorAndThePauseMenuTogglesTiltAndSound()
	{
		HostLan("Btn_Heli");
		var me = Mine();
		var rotor = Host.Find("Rotor").transform;
		var spin = rotor.localRotation;
		float yaw = me.transform.eulerAngles.y;
		Host.Command("hold DpadRight 0.5");
		// Half a second of holding right turns the helicopter 20 to 40 degrees and rolls its body
		// 10 to 15 degrees while the rotor spins.
		Assert.InRange(Mathf.DeltaAngle(yaw, me.transform.eulerAngles.y), 20, 40);
		Assert.InRange(me.Heli.transform.localEulerAngles.z, 10, 15);
		Assert.NotEqual(spin, rotor.localRotation);

		Host.Command("key escape");
		Host.Tap("GyroMenu");
		// Tilt from the pause menu enables the accelerometer and the helicopter's gyro flag.
		Assert.True(GM.gyro && GM.accelero.enabled && me.hm.Gyro);
		// The escape closes the menu, and the half-second wait comes before it is opened again for
		// the sound button.
		Host.Command("key escape");
		Host.Command("wait 0.5");
		Host.Command("key escape");
		Host.Tap("Audio");
		Assert.True(AudioListener.pause);
		Assert.Equal("ChangeSprite", Sprite("Audio"));
		Host.Command("key escape");
		float height = me.transform.position.y;
		yaw = me.transform.eulerAngles.y;
		// Under the tilt command the helicopter climbs and turns 20 to 40 degrees within a second.
		Host.Command("tilt 0.5 1");
		Engine.Run(1);
		Assert.True(me.transform.position.y > height);
		Assert.InRange(Mathf.DeltaAngle(yaw, me.transform.eulerAngles.y), 20, 40);

		Host.Command("key escape");
		// Restart from the pause menu loads level 2.
		Host.Tap("Restart");
		Assert.Equal(2, Application.loadedLevel);
	}

	// ---- J25 weapons and damage ----

	[Fact]
	public void RocketsHitTheOtherNotTheirOwnerAndTheKillScores()
	{
		HostLan();
		var me = Mine();
		var other = Join();
		var hp = other.GetComponent<MultiplayerDamageManager>();
		Host.Tap("SelectRocket");
		// The other aircraft is still at the origin, so a rocket aimed from (0, 30, -30) flies
		// straight at it.
		Aim(me, new Vector3(0, 30, -30), Vector3.zero);
		Host.Tap(Host.Find("FireWeapon"));
		var rocket = GameObject.FindObjectsOfType(typeof(MultiplayerRocket)).Cast<MultiplayerRocket>().Single();
		Assert.True(rocket.Owner == me.gameObject && rocket.networkView.isMine);
		Engine.Run(1.1f);
		// One rocket takes the other from 100 to 50 and leaves the owner untouched.
		Assert.Equal(50, hp.HP);
		Assert.Equal(100, me.GetComponent<MultiplayerDamageManager>().HP);
		Assert.Single(GameObject.FindObjectsOfType(typeof(Multiplayer_Explode)));

		Aim(me, new Vector3(0, 30, -30), Vector3.zero);
		Host.Tap("FireWeapon");
		// The second rocket kills: 0 HP, a point for the owner, and the other dropped from the
		// rankings.
		Assert.Equal(0, hp.HP);
		Assert.Equal(1, me.score);
		Assert.Equal(new[] { me }, GM.rankings);
		// The other copy is told Destroyed; its own peer removes it (here the copy has no game manager).
		Assert.True(Logged("MultiplayerScore.Destroyed"));
		// Until then the wreck takes no more hits.
		other.networkView.RPC("Damage", RPCMode.All, 50, me.networkView.viewID);
		Assert.Equal(0, hp.HP);
		Assert.Equal(1, me.score);
		Engine.Run(2);
		Assert.Null(Host.Find("Explosion(Clone)"));
	}

	[Fact]
	public void MissilesHitTheOtherNotTheirOwnerAndTurnToAFlare()
	{
		HostLan();
		var me = Mine();
		var other = Join();
		// What FireWeapon launches with a lock on the other aircraft.
		Aim(me, new Vector3(0, 40, -40), Vector3.zero);
		var spot = me.pv.RocketSpawnPoint.transform;
		// Network.Instantiate followed by CreatedBy and SetTarget builds the missile as firing
		// with a lock would.
		var mine = (GameObject)Network.Instantiate(me.pv.Missile, spot.position, spot.rotation, 1);
		mine.BroadcastMessage("CreatedBy", me.gameObject);
		mine.BroadcastMessage("SetTarget", other.pt.transform);
		Engine.Run(1.5f);
		// One missile takes the other from 100 to 0 and is destroyed on the hit.
		Assert.Equal(0, other.GetComponent<MultiplayerDamageManager>().HP);
		Assert.Equal(100, me.GetComponent<MultiplayerDamageManager>().HP);
		Assert.Equal(1, me.score);
		Assert.True(mine == null);

		// The other's missile homes on the own aircraft until a flare goes out.
		Host.Tap("SelectCounter");
		// This missile starts 50 ahead of the own aircraft, pointing the same way.
		var theirs = (GameObject)Network.Instantiate(me.pv.Missile, me.transform.position + me.transform.forward * 50, me.transform.rotation, 1);
		theirs.BroadcastMessage("CreatedBy", other.gameObject);
		theirs.BroadcastMessage("SetTarget", me.pt.transform);
		Host.Tap(Host.Find("FireWeapon"));
		Engine.Frame();
		var flare = GameObject.FindObjectsOfType(typeof(Multiplayer_IRFlare)).Cast<Multiplayer_IRFlare>().Single();
		Assert.Same(flare.transform, theirs.GetComponent<Multiplayer_HomingMissile>().target);
		// The missile reaching the flare's centre removes the flare.
		theirs.GetComponent<Multiplayer_HomingMissile>().enabled = false;
		theirs.rigidbody.velocity = Vector3.zero;
		theirs.transform.position = flare.transform.position;
		Engine.Frame();
		Assert.True(flare == null);
	}

	/// <summary>A missile at its target's centre deals its damage there, to the aircraft the collider belongs to.</summary>
	[Fact]
	public void AMissileAtItsTargetsCentreDamagesIt()
	{
		HostLan();
		var me = Mine();
		var other = Join();
		// The missile is created on its target's centre, so the first frame finds it already
		// inside the target's collider.
		var missile = (GameObject)Network.Instantiate(me.pv.Missile, other.pt.transform.position, Quaternion.identity, 1);
		missile.BroadcastMessage("CreatedBy", me.gameObject);
		missile.BroadcastMessage("SetTarget", other.pt.transform);
		Engine.Frame();
		Assert.Equal(0, other.GetComponent<MultiplayerDamageManager>().HP);
		Assert.Equal(1, me.score);
		Assert.DoesNotContain(Engine.Log, l => l.Contains("HomingMissile.FixedUpdate") || l.Contains("not a valid RPC parameter"));
	}

	[Fact]
	public void TheOceanSinksTheOwnAircraftWithASplashAndHoldsTorpedoesAtDepth()
	{
		HostLan();
		var me = Mine();
		Host.Tap("SelectTorpedo");
		// From height 8, aimed at a point 8 ahead at sea level, the aircraft dives at 45 degrees
		// into the sea.
		Aim(me, new Vector3(0, 8, 0), new Vector3(0, 0, 8));
		Host.Tap(Host.Find("FireWeapon"));
		var torpedo = Host.Find("Torpedo(Clone)").transform;
		while (torpedo.position.y > 0) Engine.Frame();
		// Once under water the torpedo is held at a depth of -8.9.
		Assert.Equal(-8.9f, torpedo.position.y);
		Engine.Run(0.5f);
		// Within half a second the own aircraft is gone, leaving an ocean splash rather than an
		// explosion, and it respawns after spawnDelay with the splash removed.
		Assert.Empty(Players());
		Assert.NotNull(Host.Find("OceanSplash(Clone)"));
		Assert.Null(Host.Find("Explosion(Clone)"));
		Assert.True(GameObject.FindWithTag("SplashSound").audio.isPlaying);
		Assert.True(GM.RespawningScreen.active);
		Engine.Run(GM.spawnDelay);
		Assert.True(Mine().Activated);
		Assert.Null(Host.Find("OceanSplash(Clone)"));
	}
}
