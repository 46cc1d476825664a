/*
 * Networked multiplayer components built on Unity's legacy Network and NetworkView RPC API.
 * MultiplayerScore sits on each player vehicle. SetOwner marks the local player's copy, which then
 * broadcasts its camo and vehicle choice through SetupPlayer and wires the camera, controls, audio
 * and game manager to itself in MakePlayerMine. Score changes go from UpdateScore through RankMe
 * into the game manager's sorted rankings list, and CheckRank shows the local player's position.
 * Multiplayer_Explode removes an effect after a delay, Multiplayer_HomingMissile steers a
 * rigidbody toward its target while the server decides hits, and Multiplayer_IRFlare falls while,
 * on the server, pulling nearby missiles onto itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class MultiplayerScore : MonoBehaviour, System.IComparable<MultiplayerScore>
{
	/// <summary>
	/// Compared with Network.player to tell whether this copy belongs to the local machine;
	/// assigned by the SetOwner RPC.
	/// </summary>
	public NetworkPlayer Owner;
	public int score;
	/// <summary>
	/// MakePlayerMine looks this up by the GameManager tag; Destroyed, RankMe and CheckRank all
	/// depend on it.
	/// </summary>
	public MultiplayerGameManager GM;
	public GameObject ScoreGui;
	/// <summary>
	/// Set to true only in SetOwner, when the owner is the local player.
	/// </summary>
	public bool Activated = false;
	public LevelSetupManager LSM;

	public Material PlayerMaterial;
	public GameObject F16Mesh;
	public GameObject RaptorMesh;
	public GameObject HeliMesh;
	/// <summary>
	/// CamoMat1 to CamoMat7 match Camo values 1 to 7 in SetupPlayer.
	/// </summary>
	public Material CamoMat1;
	public Material CamoMat2;
	public Material CamoMat3;
	public Material CamoMat4;
	public Material CamoMat5;
	public Material CamoMat6;
	public Material CamoMat7;
	public GameObject F16;
	public GameObject Raptor;
	public GameObject Heli;
	
	/// <summary>
	/// SetupPlayer enables exactly one of these: hm only for vehicle 3, pm for vehicles 0, 1 and 2.
	/// </summary>
	public MultiplayerPlaneMove pm;
	public MultiplayerHeliMove hm;
	public GameObject expPrefab;
	public CameraSmoothFollow mcsf;
	public GameObject pt;
	public MultiplayerPlayerVehicle pv;
	public MultiplayerControlsManager bc;
	public MultiplayerMachineGunAudio mga;
	public WeaponControl wc;

	// rankings.Sort() puts the higher score first, so rank 0 is the leader.
	public int CompareTo(MultiplayerScore other)
	{
		// Example: this has 10 and other has 30, so 30.CompareTo(10) returns 1 and this entry
		// sorts after the 30.
		return other.score.CompareTo(score);
	}
	
	[RPC]
	public virtual void GetRankings()
	{
		// Runs on the server when a client asks from RankMe, then pushes the server's
		// GM.RankedOwners string to every other peer.
		networkView.RPC("RefreshRankings", RPCMode.Others, GM.RankedOwners());
	}
	[RPC]
	public virtual void RefreshRankings(string r)
	{
		GM.RefreshRankings(r);
	}

	/// <summary>
	/// Order matters: the respawn is requested first, buffered RPCs are cleared so late joiners do
	/// not replay them, and Network.Destroy runs last because the object is gone afterwards.
	/// </summary>
	public virtual void Destroyed(bool explode)
	{
		
		if(Network.isServer){
			GM.Respawn(Network.player);
		}
		if(Network.isClient){
			// A client cannot call GM.Respawn itself, so it sends the request to the server
			// through the game manager's NetworkView.
			GM.gameObject.transform.networkView.RPC("Respawn", RPCMode.Server, Network.player);
		}

		Network.RemoveRPCs(((NetworkView)transform.GetComponent(typeof(NetworkView))).viewID);
		if(explode == true){
			GameObject exp = (GameObject)Network.Instantiate(expPrefab, transform.position, transform.rotation, 1);
		}
		// Only the owning machine switches its game manager into the dead state.
		if(Owner == Network.player)
			GM.Dead();
		Network.Destroy(gameObject);
	}

	[RPC]
	public virtual void SetupPlayer(int Camo, int Vehicle)
	{
	
		// A Camo value outside 1 to 7, such as 0, leaves the current materials unchanged.
		switch(Camo){
			case 1:
				F16Mesh.renderer.material = CamoMat1;
				RaptorMesh.renderer.material = CamoMat1;
				HeliMesh.renderer.material = CamoMat1;
				break;
			case 2:
				F16Mesh.renderer.material = CamoMat2;
				RaptorMesh.renderer.material = CamoMat2;
				HeliMesh.renderer.material = CamoMat2;
				break;
			case 3:
				F16Mesh.renderer.material = CamoMat3;
				RaptorMesh.renderer.material = CamoMat3;
				HeliMesh.renderer.material = CamoMat3;
				break;
			case 4:
				F16Mesh.renderer.material = CamoMat4;
				RaptorMesh.renderer.material = CamoMat4;
				HeliMesh.renderer.material = CamoMat4;
				break;
			case 5:
				F16Mesh.renderer.material = CamoMat5;
				RaptorMesh.renderer.material = CamoMat5;
				HeliMesh.renderer.material = CamoMat5;
				break;
			case 6:
				F16Mesh.renderer.material = CamoMat6;
				RaptorMesh.renderer.material = CamoMat6;
				HeliMesh.renderer.material = CamoMat6;
				break;
			case 7:
				F16Mesh.renderer.material = CamoMat7;
				RaptorMesh.renderer.material = CamoMat7;
				HeliMesh.renderer.material = CamoMat7;
				break;
		}
		// Vehicle 0 is treated as 1 (the F16). Values above 3 or below 0 change nothing.
		if(Vehicle == 1 || Vehicle == 0){
			F16.gameObject.active = true;
			Raptor.gameObject.active = false;
			Heli.gameObject.active = false;
			pm.enabled = true;
			hm.enabled = false;

		}
		if(Vehicle == 2){
			F16.gameObject.active = false;
			Raptor.gameObject.active = true;
			Heli.gameObject.active = false;
			pm.enabled = true;
			hm.enabled = false;
		}
		if(Vehicle == 3){
			F16.gameObject.active = false;
			Raptor.gameObject.active = false;
			Heli.gameObject.active = true;
			pm.enabled = false;
			hm.enabled = true;
		}
	}

	[RPC]
	public virtual void SetOwner(NetworkPlayer p)
	{
		Owner = p;


		if(Owner == Network.player){
			
			Activated = true;
			LSM = (LevelSetupManager)GameObject.FindWithTag("LSM").GetComponent("LevelSetupManager");
			// Only the owner reads its own LevelSetupManager choices, and RPCMode.All makes every
			// peer, itself included, show the same camo and vehicle.
			networkView.RPC("SetupPlayer", RPCMode.All, LSM.CamoTex, LSM.Vehicle);
			MakePlayerMine();
		}
	}
	
	public virtual void MakePlayerMine()
	{
		// Objects with each of these tags must exist in the scene, because GetComponent is called
		// on the FindWithTag result without a null check.
		mcsf = (CameraSmoothFollow)GameObject.FindWithTag("MainCamera").GetComponent("CameraSmoothFollow");
		bc = (MultiplayerControlsManager)GameObject.FindWithTag("BC").GetComponent("MultiplayerControlsManager");
		mga = (MultiplayerMachineGunAudio)GameObject.FindWithTag("MGAudio").GetComponent("MultiplayerMachineGunAudio");
		GM = (MultiplayerGameManager)GameObject.FindWithTag("GameManager").GetComponent("MultiplayerGameManager");

		 
		mcsf.target = gameObject.transform;

		bc.pv = pv;
		bc.wc = wc;
		bc.P = pt;

		mga.pv = pv;

		GM.PlaneMove = pm;
		GM.HeliMove = hm;

		// Missiles treat "Player"-tagged targets as hittable in both OnTriggerEnter and
		// FixedUpdate.
		pt.gameObject.transform.tag = "Player";
		// Alive is called only when the game manager is flagged dead, as it is after Destroyed.
		if(GM.dead == true)
			GM.Alive();
	}
	
	public virtual void  Start (){

		LSM = (LevelSetupManager)GameObject.FindWithTag("LSM").GetComponent("LevelSetupManager");

		// CheckRank sends DisplayScore to this object, so Start must run before any score update.
		ScoreGui = GameObject.FindWithTag("ScoreGUI");
	}

	public virtual void  Update (){

	}

	public virtual void  UpdateScore (int s){
		score += s;

		// Passes the new running total, not the increment.
		RankMe(Owner, score);

	}

	public virtual void RankMe(NetworkPlayer p, int s){
	

		// Asks the server to broadcast its rankings, then updates the local list without waiting
		// for a reply.
		networkView.RPC("GetRankings", RPCMode.Server);

		int rank = 0;
		// The match is on Network.player, not p. If no entry matches, or the matching entry's
		// score is above s, the loop falls through to the Add below.
		foreach(MultiplayerScore r in GM.rankings)
		{

			if(r.Owner == Network.player){
					// An equal score is this entry itself (already raised): it is re-sorted
					// instead of being added a second time.
					if(s >= r.score){
					r.score = score;
					GM.rankings.Sort();
					CheckRank();
					return;
				}
			
			}

		}
		// Adds this component itself, then re-sorts so that higher scores come first.
		GM.rankings.Add(GetComponent(typeof(MultiplayerScore)) as MultiplayerScore);

		GM.rankings.Sort();
		CheckRank();
		
	}

	public virtual void CheckRank(){
		// rank stays 0 if no entry belongs to the local player, but nothing is displayed in that
		// case.
		int rank = new int();
		int counter = 0;
		foreach(MultiplayerScore r in GM.rankings)
		{
			if(r.Owner == Network.player){
				rank = counter;
				// Example: sorted scores 40, 25, 10 with the local player on 25 give rank 1, which
				// is sent to the score GUI and its children.
				ScoreGui.BroadcastMessage("DisplayScore", rank);
				networkView.RPC("RefreshRankings", RPCMode.Server, GM.RankedOwners());
				

			}
			counter++;
		}
	}
}

[System.Serializable]
public class Multiplayer_Explode : MonoBehaviour
{
	public int secondsAlive;

	// Use this for initialization
	public virtual void Start ()
	{
		StartCoroutine(LifeTime(secondsAlive));
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{ 	

	}

	/// <summary>
	/// Destroy is local rather than Network.Destroy, so each peer removes its own copy once its
	/// timer ends.
	/// </summary>
	public virtual IEnumerator LifeTime(int s)
	{
		yield return new WaitForSeconds(s);
		Destroy(gameObject);
	}
}

[System.Serializable]
public class Multiplayer_HomingMissile : MonoBehaviour {
	/// <summary>
	/// When this is null, FixedUpdate takes the else branch and the missile flies straight along
	/// its nose like a bomb.
	/// </summary>
	public Transform target;
	
	public float force;

	public bool PlayerMissile = false;
	public float Acceleration;

	public float Speed;
	public int Damage;
	public float original_Speed;
	public float original_Acceleration;
	
	public float rand;

	/// <summary>
	/// Grows by Time.deltaTime each physics step. Once it passes timeDrop, heavy gravity is added
	/// and torque steering stops.
	/// </summary>
	public float aliveTimer; // boosting 
	public float original_aliveTimer;
	
	public float timeDrop;
	public float original_timeDrop;
	
	public int maxSpeed; //max speed that the missile can reach
	
	public bool explosive;
	public GameObject expPrefab; //just an explosive
	public virtual Transform GiveMeTarget() {
		return target;
	}
	
	
	/// <summary>
	/// Assigned by CreatedBy. Hits on this object's own children are ignored, and its view id goes
	/// with each Damage RPC.
	/// </summary>
	public GameObject Owner;
	
	/// <summary>
	/// Keeps WarningOn or Warning to one message per approach.
	/// </summary>
	public bool warningsent = false;

	
	public virtual void Start ()
	{
	
		// These overwrite any inspector values every time Start runs, including when Reset calls
		// it.
		Damage = 100;
		force = 0.1f;
		warningsent = false;
		original_Acceleration = Acceleration;
		original_Speed = Speed;
		
		// Random.Range with ints excludes the maximum, so rand is 1 to 9. The close-range LookAt
		// on a PlayerJet needs rand above 5, which is 6 to 9.
		rand = Random.Range(1,10);
	}
	
	[RPC]
	public virtual void HitDestroyed()
	{
		// Destroyed spawns the explosion of an explosive missile.
		Destroyed();
	}
	
	[RPC]
	public virtual Transform SyncPosition(){
		
		return transform;
	}
	
	public virtual void Explode()
	{

		GameObject exp = (GameObject)Instantiate(expPrefab, transform.position, transform.rotation);
		
	}
	
	public virtual void Destroyed()
	{

		Network.RemoveRPCs(((NetworkView)transform.GetComponent(typeof(NetworkView))).viewID);
		if(explosive == true)
			Explode();

		Network.Destroy(gameObject);
		
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		
		// Only the server judges hits. It sends Damage to the struck object's parent, then
		// HitDestroyed to all peers, so every peer removes the missile.
		if(Network.isServer){

						
			if(other.transform.tag == "Player" || other.transform.tag == "Enemy"){
				
				if(Owner != other.transform.parent.gameObject){

					other.transform.parent.networkView.RPC("Damage", RPCMode.All, Damage, Owner.networkView.viewID); 
					networkView.RPC("HitDestroyed",RPCMode.All);
				}
				
			}
			
		}
	}	
	
	public virtual void  CreatedBy ( GameObject originator  ){
		Owner = originator;
	}

	public virtual void  FixedUpdate (){
		aliveTimer+=Time.deltaTime;
		
		if(aliveTimer > timeDrop){
		
			// The added force is 600 times the missile's weight. With gravity (0, -9.81, 0) and
			// mass 1, that is about 5886 newtons downward each step.
			rigidbody.AddForce(Physics.gravity * rigidbody.mass * 600);
			
		}
		if(target){
				float distance = Vector3.Distance (target.position, transform.position);
			
				if(target && (target.tag == "PlayerJet" || target.tag == "PlayerHeli" || target.tag == "Player")){
					
						// The warning radius is 200 units for player targets and 60 units for
						// enemies.
						if(distance < 200 && warningsent == false){
								Camera.main.BroadcastMessage("WarningOn",gameObject, SendMessageOptions.DontRequireReceiver);
								warningsent = true;
						}
						// WarningOff is sent every step while the target is beyond 200, not just
						// once; closing in again sends WarningOn again.
						if(distance > 200){
							Camera.main.BroadcastMessage("WarningOff",gameObject, SendMessageOptions.DontRequireReceiver);
							warningsent = false;
						}
				}
				if(target && target.tag == "Enemy"){
					if(distance < 60 && warningsent == false){
								Camera.main.BroadcastMessage("Warning",gameObject, SendMessageOptions.DontRequireReceiver);
								warningsent = true;
						}
				}
				
				// LookAt snaps the nose straight at the target. This happens always for "Player",
				// for "Enemy" only before timeDrop, and for "PlayerJet" only within 8 units and
				// when rand is above 5.
				if((distance < 8 && rand > 5 && target.tag == "PlayerJet") || target.tag == "Player" || (target.tag == "Enemy" && aliveTimer < timeDrop)){
				
								rigidbody.transform.LookAt(target);
				
				}
				
				// Only the server resolves a contact closer than 0.3 units.
				if(Network.isServer && distance < 0.3f){
					
					Explode();
					
					if(target.transform.gameObject.tag == "PlayerHeli" || target.transform.gameObject.tag == "Enemy" || target.transform.gameObject.tag == "Player"){
						target.transform.parent.networkView.RPC("Damage", RPCMode.All, Damage, Owner.networkView.viewID); 
						networkView.RPC("HitDestroyed",RPCMode.All);

					}
				}
				
				if(target && aliveTimer < timeDrop){
					
					Vector3 targetDir = target.position - transform.position;
					// This is the angle in degrees (0 to 180), so the turning
					// torque grows with how far off target the nose points, e.g. 90 degrees gives
					// 9 times the cross product.
					float angle =  Vector3.Angle(transform.forward, targetDir);
					Vector3 crossProduct = Vector3.Cross(transform.forward, targetDir);
					rigidbody.AddTorque(crossProduct * (angle * force));
							
				}
				// Acceleration rises by 0.23 per step while it is at most 4, then by 0.45.
				// Example: from 0 it takes 18 steps to pass 4 (18 × 0.23 = 4.14).
				if(Acceleration <= 4)
					Acceleration+=0.23f;
				if(Acceleration > 4 && Acceleration <= 39)
					Acceleration+=0.45f;
				if(Acceleration >= 46){
					Acceleration+=0.01f;
					
				}
		
					Speed += Acceleration * Time.deltaTime;

				// Velocity is set directly along the nose, so turning from torque or LookAt
				// changes the flight path at once.
				transform.rigidbody.velocity = transform.forward * Speed;
					
				if(Speed <= maxSpeed){
							Speed += Acceleration * Time.deltaTime;
				}
				else{
						// Speed is clamped to maxSpeed once it exceeds it.
						Speed = maxSpeed;
				}
				
		}//no target acts as bomb
		else
			transform.rigidbody.velocity = transform.forward * Speed;
			
	}

	/// <summary>
	/// Flares broadcast this message with themselves as the argument, which moves the missile's
	/// target onto the flare.
	/// </summary>
	public virtual void  IRFlare ( GameObject t  ){
		target = t.transform;
	}
	public virtual void  SetTarget ( Transform t  ){
		target = t;
	}
	
	public virtual void SetTargetE(Transform t){
		target = t;
	}
	
	
	/// <summary>
	/// original_Speed and original_Acceleration are captured in Start. original_aliveTimer and
	/// original_timeDrop are never set in this class, so they keep whatever value was assigned to
	/// them.
	/// </summary>
	public virtual void  Reset (){
		Speed = original_Speed;
		Acceleration = original_Acceleration;

		aliveTimer = original_aliveTimer;
		timeDrop = original_timeDrop;
		
		Start();
	}
}

[System.Serializable]
public class Multiplayer_IRFlare : MonoBehaviour {
	public float fallSpeed;
	public float radius;
	public float lifetimemin;
	public float lifetimemax;
	
	public GameObject Owner;
	public bool explosive;
	public GameObject expPrefab;
	
	// Use this for initialization
	public virtual void Start () {
		Vector3 p = transform.position;

 		// Every peer runs the overlap, but only the server sends IRFlare to each collider within
 		// radius and to its children.
 		Collider[] hitColliders = Physics.OverlapSphere(p, radius);
 		
 		for (var i = 0; i < hitColliders.Length; i++) {
 			
			if(Network.isServer) 
 				hitColliders[i].gameObject.BroadcastMessage("IRFlare", gameObject, SendMessageOptions.DontRequireReceiver );
		}
		// The lifetime is a float drawn between lifetimemin and lifetimemax.
		var l = Random.Range(lifetimemin, lifetimemax);
		StartCoroutine(LifeTime(l));
	}
	
	public virtual IEnumerator LifeTime(float l){
		
		yield return new WaitForSeconds(l);
	}
	
	// Update is called once per frame
	public virtual void Update () {
			// Random.Range(1, 20) gives 1 to 19, and 10 of those 19 values pass. Left and right
			// are rolled separately, each at half fallSpeed, so the sideways drift mostly cancels
			// out.
			if(Random.Range(1, 20) >= 10)
			transform.Translate(Vector3.left * (fallSpeed / 2) * Time.deltaTime, Space.World);
			if(Random.Range(1, 20) >= 10)
			transform.Translate(Vector3.right * (fallSpeed / 2) * Time.deltaTime, Space.World);
			transform.Translate(Vector3.down * fallSpeed * Time.deltaTime, Space.World);
	}
	
	public virtual void  CreatedBy ( GameObject originator  ){
		
		Owner = originator;
	}
	
	[RPC]
	public virtual void HitDestroyed()
	{
		
		// Destroyed spawns the explosion of an explosive flare.
		Destroyed();
	}
	
	[RPC]
	public virtual Transform SyncPosition(){
		
		return transform;
	}
	
	public virtual void Explode()
	{

		GameObject exp = (GameObject)Instantiate(expPrefab, transform.position, transform.rotation);
		
	}
	
	[RPC]
	public virtual void Destroyed()
	{
	
		Network.RemoveRPCs(((NetworkView)transform.GetComponent(typeof(NetworkView))).viewID);
		if(explosive == true)
			Explode();

		Network.Destroy(gameObject);
		
	}


	public virtual void OnTriggerEnter(Collider other){

		float distance = Vector3.Distance (other.transform.position, transform.position);
		// On the server, a touching missile is pulled onto this flare. Within 0.3 units, the flare
		// is also removed on all peers.
		if(other.transform.tag == "HomingMissile"){
			
			if(Network.isServer)
				other.gameObject.BroadcastMessage("IRFlare", gameObject);
			
			if(other.transform.tag == "HomingMissile" && distance < 0.3f && Network.isServer){
				
				other.gameObject.BroadcastMessage("IRFlare", gameObject);
				networkView.RPC("Destroyed", RPCMode.All);
				}
		}
		
	}
	
	public virtual void Reset () {

		Start();
	}
}
