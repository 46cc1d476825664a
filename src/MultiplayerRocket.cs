/*
 * Drives a networked rocket projectile. Start records its tuning values once and schedules a
 * shutdown after a random lifetime. Update ramps up acceleration and pushes the rigidbody along
 * its forward axis. Only the server detects hits: a hit sends a Damage RPC to the struck object's
 * parent and a HitDestroyed RPC to every peer, which clears buffered RPCs, can spawn an explosion
 * and network-destroys the rocket. Deactive and Reset restore the recorded values so the object
 * can be reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class MultiplayerRocket : MonoBehaviour {

    public float Speed;
    public float Acceleration;
    public float initialVelocity;
    public Transform target;

    public float original_Speed;
    public float original_Acceleration;
    public float original_initialVelocity;
    public Transform original_target;
    public float aliveTimer;
    public float original_aliveTimer;
    public Transform original_transform;
    public bool Initialized = false;

    public float lifetimemin;
    public float lifetimemax;

    public float Damage;
    public float timeDrop;
    public bool explosive = false;
    public GameObject expPrefab;
    public GameObject Owner;
    public GameObject TheTrail;
    
     /// <summary>
     /// The rocket is deactivated here, not destroyed, so Deactive or Reset can bring it back into
     /// use.
     /// </summary>
     public virtual IEnumerator LifeTime(float l) {
        yield return new WaitForSeconds(l);
        gameObject.active = false;
    }
    [RPC]
    public virtual void HitDestroyed() {
        // Destroyed spawns the explosion of an explosive rocket.
        Destroyed();
    }
    [RPC]
    public virtual Transform SyncPosition() {
        return transform;
    }


    public virtual void Explode(){
        // The explosion is instantiated locally, so each peer that runs Destroyed spawns its own
        // copy.
        GameObject Exp = (GameObject)Instantiate(expPrefab, transform.position, transform.rotation);
    }
    public virtual void Destroyed(){
        // Buffered RPCs for this view are removed before the network destroy, so peers that join
        // later do not replay them.
        Network.RemoveRPCs(transform.GetComponent<NetworkView>().viewID);
        if (explosive == true)
            Explode();
        Network.Destroy(gameObject);
    }

    public virtual void OnTriggerEnter(Collider other) {
        // Hits count only on the server. A collider tagged Player or Enemy must have a parent, and
        // a parent equal to Owner is skipped so the launcher is not hit. Owner must be set through
        // CreatedBy first.
        if (Network.isServer)
            if (other.transform.tag == "Player" || other.transform.tag == "Enemy")
                if (Owner != other.transform.parent.gameObject) {
                    other.transform.parent.transform.networkView.RPC("Damage", RPCMode.All, Damage, Owner.networkView.viewID);
                    networkView.RPC("HitDestroyed", RPCMode.All);
                }
    }

    public virtual void CreatedBy(GameObject originator) {
        Owner = originator;
    }

    public virtual void Start() {
        // This block runs once. Speed is fixed at 14 and stored as original_Speed, then replaced
        // by initialVelocity below, on every Reset as well.
        if (!Initialized) {
            Speed = 14;
            original_Speed = Speed;
            original_Acceleration = Acceleration;
            original_initialVelocity = initialVelocity;
            original_target = target;
            original_transform = transform;
            Initialized = true;
        }
        var t = UnityEngine.Random.Range(lifetimemin, lifetimemax);
        StartCoroutine(LifeTime(t));
        Speed = initialVelocity;

    }
    public virtual void SetVelocity(Vector3 v) {
        // The next Update replaces this velocity with one built from Speed.
        transform.rigidbody.velocity = v;
    }
    public virtual void SetTarget(Transform t) {
        target = t;
        // Update only moves along transform.forward, so the rocket heads to where the target is
        // now and does not follow it afterwards.
        gameObject.transform.LookAt(target);
    }
    public virtual void Update() {
        aliveTimer += Time.deltaTime;
        if (aliveTimer>timeDrop)
        rigidbody.AddForce(Physics.gravity * rigidbody.mass*600);
        // Acceleration grows per frame, not per second: by 0.23 up to 4, by 0.45 above 4 up to 39,
        // and by 0.01 from 46. Between 39 and 46 nothing is added, so 38.9 becomes 39.35 and then
        // stays there. The trail ends up hidden while Acceleration is 3 or less.
        if (Acceleration <= 4)
        {
            TheTrail.gameObject.active = false;
            Acceleration += 0.23f;
        }
        if (Acceleration >4 && Acceleration <=39)
            Acceleration += 0.45f;
        if (Acceleration>=46)
        Acceleration += 0.01f;
        if (Acceleration>3)
        TheTrail.gameObject.active = true;
        // Speed grows twice per frame, and the cap applies only after velocity is set. With Speed
        // 299, Acceleration 40 and deltaTime 0.02, Speed goes to 299.8 and then 300.6. The next
        // frame sets velocity to 301.4 before Speed is clamped to 300.
        Speed += Acceleration * Time.deltaTime;
        transform.rigidbody.velocity = transform.forward * Speed;
        if (Speed <=300)
            Speed += Acceleration * Time.deltaTime; else Speed = 300;
    }
    public virtual void Deactive(){
		transform.rigidbody.velocity = Vector3.zero;
		Speed = original_Speed;
		Acceleration = original_Acceleration;
		target = original_target;
		original_transform = transform;
		TheTrail.gameObject.active = false;
        transform.position = new Vector3(0, 0, 0);
        gameObject.active = false;
    }
    /// <summary>
    /// Unlike Deactive, this also rewinds aliveTimer. Calling Start restarts the lifetime coroutine
    /// and sets Speed to initialVelocity.
    /// </summary>
    public virtual void Reset() {
        Speed = original_Speed;
        Acceleration = original_Acceleration;
        target = original_target;
        TheTrail.gameObject.active = false;
        aliveTimer = original_aliveTimer;
        Start();
    }
    public virtual void Main() {

    }
}
