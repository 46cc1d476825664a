/*
 * Drives a pooled rocket that flies straight along its facing at a ramping speed capped at 300.
 * After timeDrop it drops under heavy extra gravity, and it deactivates after a random lifetime or
 * on contact. SetTarget turns it toward a Transform once, and Update never steers. The first Start
 * caches the spawn values, Deactive and Reset restore them, and Reset reruns Start to launch the
 * rocket again.
 */
using System;
using UnityEngine;

[Serializable]
public class Rocket : MonoBehaviour
{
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
    public bool Initialized;
    public PoolingManager PM;
    public float lifetimemin;
    public float lifetimemax;
    public float Damage;
    public float timeDrop;
    public GameObject TheTrail;
    
    public virtual System.Collections.IEnumerator LifeTime(float l)
    {
        yield return new WaitForSeconds(l);
        gameObject.active = false;
    }
    
    public virtual void Start()
    {
        PM = ((PoolingManager) GameObject.FindWithTag("PoolManager").GetComponent("PoolingManager"));
        // Originals are cached only on the first Start, so later calls from Reset keep the first
        // values. Speed is set to 14 before caching, which makes original_Speed 14.
        if(!Initialized)
        {
            Speed = 14;
            original_Speed = Speed;
            original_Acceleration = Acceleration;
            original_initialVelocity = initialVelocity;
            original_target = target;
            original_transform = transform;
            Initialized = true;
        }
        var lifetime = UnityEngine.Random.Range(lifetimemin, lifetimemax);
        StartCoroutine(LifeTime(lifetime));
        // Each launch starts at initialVelocity, whatever restore value Speed held before.
        Speed = initialVelocity;
    }
    
    public virtual void SetVelocity(Vector3 v)
    {
        transform.rigidbody.velocity = v;
    }
    
    public virtual void SetTarget(Transform t)
    {
        target = t;
        gameObject.transform.LookAt(target);
    }
    
    public virtual void Update()
    {
        aliveTimer += Time.deltaTime;
        if(aliveTimer > timeDrop)
        {
            rigidbody.AddForce((Physics.gravity * rigidbody.mass) * 600);
        }
        // The trail is off while Acceleration is 3 or less and on above 3; between 3 and 4 it is
        // switched off and back on in the same frame.
        if(Acceleration <= 4)
        {
            TheTrail.gameObject.active = false;
            Acceleration += 0.23f;
        }
        if(Acceleration > 4 && Acceleration <= 39)
        {
            Acceleration += 0.45f;
        }
        // Gives the same plateau as the missile: from 0, Acceleration stops near 39.24, and only
        // values of 46 or more grow by 0.01.
        if(Acceleration >= 46)
        {
            Acceleration += 0.01f;
        }
        if(Acceleration > 3)
        {
            TheTrail.gameObject.active = true;
        }
        Speed += Acceleration * Time.deltaTime;
        transform.rigidbody.velocity = transform.forward * Speed;
        // Velocity is set every rendered frame rather than every physics step; once Speed exceeds
        // 300 it is clamped to 300.
        if(Speed <= 300)
        {
            Speed += Acceleration * Time.deltaTime;
        }
        else
        {
            Speed = 300;
        }
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
        if(other.transform.tag == "Enemy")
        {
            PM.GetExplosion(transform);
            other.gameObject.BroadcastMessage("Damage", this.Damage, SendMessageOptions.DontRequireReceiver);
            Deactive();
        }
        if (other.transform.tag == "PlayerJet" || other.transform.tag == "PlayerHeli")
        {
            PM.GetExplosion(transform);
            other.gameObject.BroadcastMessage("Damage", this.Damage, SendMessageOptions.DontRequireReceiver);
            Deactive();
        }
        if(other.transform.tag == "EnemyNavy")
        {
            PM.GetSplash(transform);
            other.gameObject.BroadcastMessage("Damage", this.Damage, SendMessageOptions.DontRequireReceiver);
            Deactive();
        }
        if(other.transform.tag == "OceanCollider")
        {
            PM.GetSplash(transform);
            Deactive();
        }
        // Ground is caught by this branch, so the else-if adds Ocean, EnemyBoat and Player
        // contacts, which explode without dealing damage.
        if(other.transform.tag == "Ground")
        {
            PM.GetExplosion(transform);
            Deactive();
        }
        else if (other.transform.tag == "Ground" || other.transform.tag == "Ocean" || other.transform.tag == "EnemyBoat" || other.transform.tag == "Player") {
            PM.GetExplosion(transform);
            Deactive();
        }
    }

    /// <summary>
    /// Zeroes the velocity, restores speed, acceleration and target, and hides the trail. It then
    /// moves the rocket to the world origin one axis at a time before disabling it.
    /// </summary>
    public virtual void Deactive()
    {
        transform.rigidbody.velocity = Vector3.zero;
        Speed = original_Speed;
        Acceleration = original_Acceleration;
        target = original_target;
        original_transform = transform;
        TheTrail.gameObject.active = false;
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
        transform.position = new Vector3(0, transform.position.y, transform.position.z);
        gameObject.active = false;
    }

    /// <summary>
    /// Initialized is already set, so Start here only begins a new lifetime and resets Speed to
    /// initialVelocity.
    /// </summary>
    public virtual void Reset()
    {
        Speed = original_Speed;
        Acceleration = original_Acceleration;
        target = original_target;
        TheTrail.gameObject.active = false;
        aliveTimer = original_aliveTimer;
        Start();
    }
}
