/*
 * Drives a player aircraft's speed gauge and its weapons. Update pulls Speed back toward
 * SpeedNormal once SpeedoTimer has decayed to zero and clamps it to SpeedMin..SpeedMax; SpeedUp
 * and SpeedDown push it away and extend the timer. The Combat methods pick SelectedWeapon, and
 * FireWeapon compares it by reference with each prefab field to spawn shots and call
 * WeaponControl.Reload. Start must run first, since it finds every collaborator by tag and uses
 * heli to choose between the jet and helicopter movers.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class PlayerVehicle : MonoBehaviour {

	public AudioSource mySound;
	//-----------------------------
	// SPEEDOMTER CODE
	//-----------------------------
	public GameObject S;
	public float SpeedoTimer;
	public float Speed;
	public float SpeedMax;
	public float SpeedMin;
	public float SpeedNormal;
	public void ResetControls(){
		S = GameObject.FindWithTag("Speedometer");
	}
	//-----------------------------
	// WEAPON CODE
	//-----------------------------
	public GameObject SelectedWeapon;
	public GameObject Bullets;
	public GameObject Rocket;
	public GameObject Missile;
	public GameObject Torpedo;
	public GameObject Counter;
	public moveairplane moveplane;
	public GameObject landinggear;
	public int bulletsfired;
	public int rocketsfired;
	public int counterfired;
	public int missilesfired;
	public int torpedofired;
	public int bulletsmagazine; 
	public int rocketsmagazine;
	public int countermagazine;
	public int missilesmagazine;
	public int torpedomagazine;
	public WeaponControl ws;
	public GameObject BulletSpawnPoint;
	public GameObject RocketSpawnPoint;
	public GameObject RocketSpawnPoint2;
	public GameObject TorpedoSpawnPoint;
	public GameObject CounterSpawnPoint;
	public TargetingSystem TargetSystem;
	public GameObject ThisVehicle;
	public PoolingManager PM;
	public bool heli;
	public HeliMove helimove;
	

	public void lgfoldup(){
		landinggear.active = false;
	}
	public void Start () {
		PM = (PoolingManager)GameObject.FindWithTag("PoolManager").GetComponent("PoolingManager");
		if(heli==false) ThisVehicle = GameObject.FindWithTag("PlayerJet");
		if(heli==true) ThisVehicle = GameObject.FindWithTag("PlayerHeli");
		SpeedoTimer = 0;
		S = GameObject.FindWithTag("Speedometer");
		if(heli==false) moveplane = (moveairplane)GameObject.FindWithTag("PlayerJet").GetComponent("moveairplane");
		if(heli==true) helimove = (HeliMove)GameObject.FindWithTag("PlayerHeli").GetComponent("HeliMove");
		ws = (WeaponControl)GameObject.FindWithTag("Player").GetComponent("WeaponControl");
		TargetSystem = (TargetingSystem)GameObject.FindWithTag("MainCamera").GetComponent("TargetingSystem");
	}
	

	public void Update () {


		// The targeting HUD is visible only while missiles are selected, matching FireWeapon's
		// need for a lock before a missile fires.
		if(SelectedWeapon==Missile)TargetSystem.ShowHUD = true;
		else TargetSystem.ShowHUD = false;
		// The timer decays by 3 per second and each SpeedUp or SpeedDown adds 3, so one press
		// holds off the drift back for about one second.
		if(SpeedoTimer>0) SpeedoTimer-=3*Time.deltaTime;
		else SpeedoTimer = 0;
		// Once the timer is zero, Speed drifts by 1 per second toward SpeedNormal. For example,
		// with SpeedNormal 5 and Speed 7, Speed falls to 5 over two seconds.
		if(SpeedoTimer==0 && Speed>=SpeedNormal)  Speed-=1*Time.deltaTime;
		if(Speed>SpeedMax) Speed = SpeedMax;
		if(Speed<SpeedMin) Speed = SpeedMin;
		if(SpeedoTimer==0 && Speed>=SpeedMin && Speed<SpeedNormal) Speed+=1*Time.deltaTime;
		// Speed within 0.5 of SpeedNormal counts as settled. While it stays there, the speedometer
		// is notified on every frame and both mover flags are cleared.
		if(SpeedoTimer==0 && Speed>=SpeedNormal-0.5f && Speed<=SpeedNormal+0.5f){
			S.gameObject.BroadcastMessage("SpeedNormal", SendMessageOptions.DontRequireReceiver);
			if(heli==false)moveplane.SpeedUp = false;
			if(heli==false)moveplane.SpeedDown = false;
			if(heli==true)helimove.SpeedUp = false;
			if(heli==true)helimove.SpeedDown = false;
		}
	}
	public void SpeedUp(){
		S.gameObject.BroadcastMessage("SpeedUp");
		if(heli==false)moveplane.SpeedUp = true;
		if(heli==true)helimove.SpeedUp = true;
		// Each press adds SpeedMax/10 to Speed. For example, with SpeedMax 20 each press adds 2.
		// Rapid presses raise the timer 0, 3, 6, 9, 12, so the fifth press finds it above 10 and
		// sets Speed straight to SpeedMax.
		if(SpeedoTimer<=10){
			SpeedoTimer+=3;
			Speed+=SpeedMax/10;
		}else Speed = SpeedMax;
	}
	public void SpeedDown(){
		S.gameObject.BroadcastMessage("SpeedDown");
		if(heli==false)moveplane.SpeedDown = true;
		if(heli==true)helimove.SpeedDown = true;
		if(SpeedoTimer<=10){
			SpeedoTimer+=3;
			// Each press lowers Speed by SpeedMin/4. For example, SpeedMin 8 gives a drop of 2.
			// Update's clamp keeps the result at or above SpeedMin.
			Speed-=SpeedMin/4;
		}else Speed = SpeedMin;
	}

	public void CombatBullets() {
		SelectedWeapon = Bullets;
	}
	public void CombatRocket () {
		SelectedWeapon = Rocket;
	}
	public void CombatMissile () {
		SelectedWeapon = Missile;
	}
	public void CombatCounter() {
		SelectedWeapon = Counter;
	}
	public void CombatTorpedo() {
		SelectedWeapon = Torpedo;
	}
	public bool firingbullets;
	public float bulletsfirecount;
	/// <summary>
	/// One bullet always spawns, then up to four more at 0.15 s intervals, each only if
	/// bulletsfirecount has reached 1, 2, 3 or 4 by the time it is checked. For example, a first
	/// call (0.2) followed by four held calls (0.25 each) reaches 1.2, which gives a second bullet.
	/// </summary>
	public IEnumerator GunFire(){
		firingbullets = true;
		if(firingbullets== true && SelectedWeapon == Bullets){
			Instantiate(SelectedWeapon,BulletSpawnPoint.transform.position,BulletSpawnPoint.transform.rotation);
			yield return new WaitForSeconds(0.15f);
			if(bulletsfirecount>=1){
				Instantiate(SelectedWeapon,BulletSpawnPoint.transform.position,BulletSpawnPoint.transform.rotation);
				yield return new WaitForSeconds(0.15f);
			}
			if(bulletsfirecount>=2){
				Instantiate(SelectedWeapon,BulletSpawnPoint.transform.position,BulletSpawnPoint.transform.rotation);
				yield return new WaitForSeconds(0.15f);
			}
			if(bulletsfirecount>=3){
				Instantiate(SelectedWeapon,BulletSpawnPoint.transform.position,BulletSpawnPoint.transform.rotation);
				yield return new WaitForSeconds(0.15f);
			}
			if(bulletsfirecount>=4){
				Instantiate(SelectedWeapon,BulletSpawnPoint.transform.position,BulletSpawnPoint.transform.rotation);
				yield return new WaitForSeconds(0.15f);
			}
		}
		if(bulletsfirecount>0)bulletsfirecount-=Time.deltaTime;
		else firingbullets = false;
		firingbullets = false;
	}
	public void FireWeapon (){
		if(SelectedWeapon==Bullets && ws.Reloading == false){
			if(firingbullets==false){
				firingbullets = true;
				bulletsfirecount+=0.2f;
				StartCoroutine("GunFire");
			}else if(firingbullets == true && bulletsfirecount>0){
			bulletsfirecount+=0.25f;
			}
			// The magazine counts calls, not spawned bullets. The reset uses equality, so the
			// count must land exactly on bulletsmagazine.
			bulletsfired+=1;
			if(bulletsfired==bulletsmagazine){
				bulletsfired = 0;
				ws.Reload(4.0f);
			}
		}
		if(SelectedWeapon==Rocket && ws.Reloading == false){
			// Each rocket launches from one of the two spawn points with even chance.
			float r = Random.Range(0.0f,10.0f);
			if(r<5){
			PM.GetRocket(RocketSpawnPoint.transform);
			}else{
				PM.GetRocket(RocketSpawnPoint2.transform);
			}
			rocketsfired+=1;
			// Every rocket imposes a 1 s reload. Emptying the magazine then requests a 5 s reload.
			ws.Reload(1.0f);
			if(rocketsfired==rocketsmagazine){
				rocketsfired = 0;
				ws.Reload(5.0f);
			}
		}
		if(SelectedWeapon==Missile && ws.Reloading == false){
			// Missiles fire only with a lock. The locked target is handed to the pooled missile
			// through a SetTarget broadcast.
			if(TargetSystem.TARGETLOCKED == true){
			float s = Random.Range(0.0f,10.0f);
			Transform missile;
			if(s<5)missile = PM.GetMissile(RocketSpawnPoint.transform);
			else missile = PM.GetMissile(RocketSpawnPoint2.transform);
			missilesfired+=1;
			ws.Reload(1.0f);
			missile.BroadcastMessage("SetTarget", TargetSystem.target.transform);
			if(missilesfired==missilesmagazine){
				missilesfired = 0;
				ws.Reload(6.0f);
				}
			}
		}
		
			if(SelectedWeapon==Torpedo && ws.Reloading == false){
				// Torpedoes have no per-shot delay and reload only when the magazine count is
				// reached.
				PM.GetTorpedo(TorpedoSpawnPoint.transform);
				torpedofired+=1;
				if(torpedofired==torpedomagazine){
					torpedofired = 0;
					ws.Reload(6.0f);
				}
			}
		if(SelectedWeapon==Counter && ws.Reloading == false){
			PM.GetIRFlare(CounterSpawnPoint.transform);
			counterfired+=1;
			ws.Reload(1.0f);
			if(counterfired==countermagazine){
				counterfired = 0;
				ws.Reload(5.0f);
			}
		}
	}
}
