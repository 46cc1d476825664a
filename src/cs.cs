/*
 * Moves a projectile. Once it reaches y 0 it becomes a surface torpedo that speeds up to SpeedMax
 * along its forward. In rocket mode it ramps acceleration and speed up to a 300 cap. Start records
 * the starting values the first time only, and Reset restores them and calls Start again. Hitting
 * EnemyNavy broadcasts Damage and deactivates it, with a nuke when the level setup enables nuclear
 * torpedoes on level 2.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cs : MonoBehaviour
{

public GameObject TorpedoSplash;
public GameObject TorpedoObject;  
public bool torpedo;
public float Speed;
public float Acceleration;
public float SpeedMax;

//Old Properties
public bool original_torpedo;
public float original_Speed;
public float original_Acceleration;
public float original_SpeedMax;
public float original_lifetime;

public PoolingManager PM;
public float lifetime;
public bool Initialized;
public float Damage;
public LevelSetupManager LSM;

public bool RocketMode;
public bool RocketJetOn;
public GameObject TheTrail;


/// <summary>
/// Setting RocketMode first stops FixedUpdate from starting FlyMode again. After 1.6 s the jet and
/// trail switch on.
/// </summary>
public void Rocket(){
RocketMode = true;
StartCoroutine("FlyMode");
}

public IEnumerator FlyMode(){
yield return new WaitForSeconds(1.6f);
RocketJetOn = true;
TheTrail.active = true;
}

 //On Start()       
public void Start ()
{
	
	PM = (PoolingManager)GameObject.FindWithTag ("PoolManager").GetComponent ("PoolingManager");
	//Level Setup
	LSM = (LevelSetupManager)GameObject.FindWithTag("LSM").GetComponent("LevelSetupManager");
	
	// Initialized keeps the originals from being overwritten by changed values when Reset calls
	// Start.
	if(!Initialized){
	original_torpedo = torpedo;
	original_Speed = Speed;
	original_Acceleration = Acceleration;
	original_SpeedMax = SpeedMax;
	original_lifetime = lifetime;
	Initialized = true;
	}
}

//On Update()
public void Update () {

if(RocketJetOn == true){
// Acceleration rises per frame, not per second: +0.23 up to 4, +0.45 up to 39, then +0.01 until it
// passes 46.
if(Acceleration <= 4)
Acceleration = Acceleration + 0.23f;
if(Acceleration > 4 && Acceleration <= 39)
Acceleration = Acceleration + 0.45f;
if(Acceleration >= 39 && Acceleration <= 46)
Acceleration = Acceleration + 0.01f;

if(Acceleration > 3)
TheTrail.gameObject.active = true;
// Velocity takes speed before the cap. While speed is at or under 300 it gains
// Acceleration*deltaTime here and again below; above 300 it is set to 300.
Speed = Speed + Acceleration*Time.deltaTime;
transform.rigidbody.velocity = transform.forward*Speed;

if(Speed <= 300)
Speed = Speed + Acceleration*Time.deltaTime;
else
Speed = 300;
}

if(torpedo){
Speed = Speed + Acceleration*Time.deltaTime;
if(Speed >= SpeedMax)
Speed = SpeedMax;
transform.rigidbody.velocity = transform.forward*Speed;
}
	//Below sea level
	if(gameObject.transform.position.y <= 0)
	Torpedo();
}

//On Fixed Update
public void FixedUpdate () {


// Lifetime counts down only for a torpedo. From the 50 set on splashdown it reaches 2 about 48 s
// later, and the check below then deactivates the object.
if(torpedo && lifetime > 0)
lifetime = lifetime - Time.deltaTime;

if(lifetime >= 1 && lifetime <= 2 )
gameObject.active = false;

if(LSM.AlienInvasionOption == true && !RocketMode)
Rocket();

}

//Torpedo Function
public void Torpedo(){

	// Runs every frame the object is at or below y 0. Only the first call sets lifetime; later
	// calls re-pin y to 0 and keep the splash shown.
	gameObject.rigidbody.useGravity = false;
	
	TorpedoObject.active = false;
	TorpedoSplash.active = true;
    // A surface torpedo then runs for 50 seconds of lifetime, counted from its first touch of the water.
    if(!torpedo) lifetime = 50;
    torpedo = true;
    
    Vector3 position = gameObject.transform.position;
    position.y = 0;
    gameObject.transform.position = position;
}

//On Trigger Enter
public void OnTriggerEnter(Collider other) {
	

// With NuclearTorpedo on, only level 2 reacts: it spawns NukePrefab and sends 10000 damage. On
// other levels neither branch fires.
if(LSM.NuclearTorpedo == true && Application.loadedLevel == 2 && other.transform.tag == "EnemyNavy"){
GameObject temp = null;

temp = (GameObject)Instantiate(LSM.NukePrefab, transform.position, transform.rotation);

// DontRequireReceiver lets objects without a Damage method be hit without a logged error.
other.gameObject.BroadcastMessage("Damage",10000,SendMessageOptions.DontRequireReceiver);
gameObject.active = false;
}


if(LSM.NuclearTorpedo == false){
if(other.transform.tag == "EnemyNavy"){
PM.GetBigExplosion(transform);
other.gameObject.BroadcastMessage("Damage",Damage,SendMessageOptions.DontRequireReceiver);
gameObject.active = false;
}
}
}


public void Reset(){

 torpedo = original_torpedo;
 Speed = original_Speed;
 Acceleration = original_Acceleration;
 SpeedMax = original_SpeedMax;
 lifetime = original_lifetime;

	TorpedoObject.active = true;
	TorpedoSplash.active = false;
    RocketMode = false;
    RocketJetOn = false;
	TheTrail.active = false;
	
	// Start fetches the managers again; the originals stay as first recorded because Initialized
	// is already true.
	Start();
	
}
}
