/*
 * Drives a reusable player bullet. Start records its first-run settings once and starts a random
 * lifetime, and Update ramps acceleration and speed along transform.forward. Hits or the end of
 * the lifetime deactivate the object instead of destroying it, and Deactive and Reset restore the
 * recorded settings so the same object can fire again.
 */
using UnityEngine;
using System.Collections;

public class PlayerBullet : MonoBehaviour {
	
	public float Speed;
	public float Acceleration;
	public float initialVelocity;
	public Transform target;
	
	public float original_Speed;
	public float original_Acceleration;
	public float original_initialVelocity;
	public Transform original_target;
	public Transform original_transform;

	public bool Initialized;
	
	public PoolingManager PM;
	
	public float lifetimemin;
	public float lifetimemax;
	
	public float Damage;
	
	public IEnumerator LifeTime(float l) {
		yield return new WaitForSeconds(l);
		
		gameObject.active = false;
	}
	
	void Start () {
		PM = (PoolingManager)GameObject.FindWithTag("PoolManager").GetComponent("PoolingManager");
		
		// Originals are captured only on the first Start, so later calls through Reset keep them;
		// original_Speed is therefore 90, while Speed is then replaced by initialVelocity.
		if(Initialized == false)	{
			Speed = 90;
			original_Speed = Speed;
			original_Acceleration = Acceleration;
			original_initialVelocity = initialVelocity;
			original_target = target;
			original_transform = transform;
			Initialized = true;
		}
		
		
		float r = Random.Range(lifetimemin, lifetimemax);
		
		StartCoroutine(LifeTime(r));

		Speed = initialVelocity;
		
			
	}
	
	public void SetVelocity (Vector3 v) {
		transform.gameObject.rigidbody.velocity = (v);
		
	}
	
	public void SetTarget (Transform t) {
		
		target = t;
		gameObject.transform.LookAt(target);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// From 0, steps of 0.23 pass 4 after 18 frames, then steps of 0.45 run until just above
		// 39; values above 39 and below 46 get no further increase.
		if(Acceleration <= 4)
			Acceleration += 0.23f;

		if(Acceleration > 4 && Acceleration <= 39)
			Acceleration += 0.45f;

		if(Acceleration >= 46)
			Acceleration += 0.01f;
		
		Speed += Acceleration*Time.deltaTime;
		
		transform.rigidbody.velocity = transform.forward * Speed;
		
		// Speed gains Acceleration*deltaTime twice per frame and is held at 200.
		if(Speed <= 200)
			Speed += Acceleration*Time.deltaTime;
		else
			Speed = 200;

	}

	
	
	void OnTriggerEnter(Collider other) {
		
		if(other.transform.tag == "Enemy") {
			PM.GetBulletHit(transform);
			other.gameObject.BroadcastMessage("Damage", Damage, SendMessageOptions.DontRequireReceiver);	
			Deactive();
		}

		
		if(other.transform.tag == "EnemyNavy") {
			PM.GetBulletHit(transform);
			other.gameObject.BroadcastMessage("Damage", Damage, SendMessageOptions.DontRequireReceiver);
			Deactive();
		}

		
		if(other.transform.tag == "OceanCollider") {
			Deactive();
		}
		
		if(other.transform.tag == "Ground") {
			PM.GetBulletHit(transform);
			Deactive();
		}
		else if(other.transform.tag == "Ground" || other.transform.tag == "Ocean" || other.transform.tag == "EnemyBoat") {
			PM.GetBulletHit(transform);
			Deactive();
		}
		
	}
	
	public void Deactive() {

		transform.rigidbody.velocity = new Vector3(0,0,0);

		Speed = original_Speed;
		Acceleration = original_Acceleration;
		target = original_target;
		original_transform = transform;
		
		gameObject.active = false;
		
	}

	
	public void Reset() {
		
		Speed = original_Speed;
		Acceleration = original_Acceleration;
		target = original_target;
		original_transform = transform;
		
		// Start runs again to pick a new lifetime and restart the LifeTime coroutine.
		Start();
	}

}
