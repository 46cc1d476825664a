/*
 * Guides a pooled missile toward a Transform. Each physics step it turns toward the target, ramps
 * its speed up to a cap and raises or clears screen warnings for player targets. After timeDrop
 * seconds it drops under heavy extra gravity. A hit is resolved either by a distance check under
 * 0.3 units or by a trigger contact. Both spawn an effect through the PoolingManager found by tag
 * in Start and then deactivate the object. Flares redirect it through IRFlare, and Reset restores
 * the cached values and reruns Start so a pooled instance can fly again.
 */
using System;
using UnityEngine;

[Serializable]
public class HomingMissile : MonoBehaviour
{
    public Transform target;
    public float force;
    public bool PlayerMissile;
    public PoolingManager PM;
    public float Acceleration;
    public float Speed;
    public int Damage;
    public float original_Speed;
    public float original_Acceleration;
    public float rand;
    public float aliveTimer;
    public float original_aliveTimer;
    public float timeDrop;
    public float original_timeDrop;
    public int maxSpeed;
    public bool warningsent;
    
    public virtual Transform GiveMeTarget()
    {
        return target;
    }
    
    public virtual void Start()
    {
        this.Damage = 100;
        force = 0.1f;
        warningsent = false;
        // Caches the current Speed and Acceleration for Reset; because Reset calls Start again,
        // this cache is rewritten from the restored values each time.
        original_Acceleration = Acceleration;
        original_Speed = Speed;
        // Requires an object tagged PoolManager that carries a PoolingManager; every explosion and
        // splash goes through this reference.
        PM = ((PoolingManager) GameObject.FindWithTag("PoolManager").GetComponent("PoolingManager"));
        // The integer overload makes rand 1 to 9, so the close-range snap aim below, which needs
        // rand above 5, has a 4 in 9 chance that stays fixed for the whole flight.
        rand = UnityEngine.Random.Range(1, 10);
    }
    
    public virtual void FixedUpdate()
    {
        // Time.deltaTime inside FixedUpdate is the fixed step, so aliveTimer counts flight
        // seconds. Once it passes timeDrop, torque steering stops and a force of 600 times the
        // missile's weight pulls it down every step.
        aliveTimer += Time.deltaTime;
        if(aliveTimer > timeDrop)
        {
            rigidbody.AddForce((Physics.gravity * rigidbody.mass) * 600);
        }
        if(target)
        {
            var distance = Vector3.Distance(target.transform.position, transform.position);
            if(target && target.tag=="PlayerJet" || target.tag=="PlayerHeli" || target.tag=="Player")
            {
                // maxSpeed is assigned only for player targets; against other targets it keeps
                // whatever value it already holds.
                maxSpeed = 80;
                if(distance<200 && warningsent!=true)
                {
                    Camera.main.BroadcastMessage("WarningOn" , gameObject , SendMessageOptions.DontRequireReceiver);
                    warningsent = true;
                }
                // This is sent on every step while the target is beyond 200 units. warningsent
                // stays true, so a second approach sends no new WarningOn.
                if(distance>200)
                {
                    Camera.main.BroadcastMessage("WarningOff" , gameObject , SendMessageOptions.DontRequireReceiver);
                }
            }
            if (target && target.tag == "Enemy" && warningsent != true && distance<60)
            {
                Camera.main.BroadcastMessage("Warning" , gameObject , SendMessageOptions.DontRequireReceiver);
                warningsent = true;
            }
            // Points the nose straight at the target instead of steering by torque. For player
            // targets this happens only inside 8 units and when rand is 6 to 9. For Enemy targets
            // it happens on every step before timeDrop.
            if (distance < 8 && rand > 5 && (target.tag == "PlayerJet" || target.tag == "PlayerHeli" || target.tag == "Player") || (target.tag == "Enemy" && aliveTimer < timeDrop))
            {
                rigidbody.transform.LookAt(target);
            }
            if(distance < 0.3f)
            {
                PM.GetExplosion(transform);
                // Damage goes to the target's parent hierarchy, so a player target needs a parent;
                // other targets get only the explosion from this proximity hit.
                if (target.transform.gameObject.tag == "PlayerHeli" || target.transform.gameObject.tag == "PlayerJet" || target.transform.gameObject.tag == "Player")
                {
                    target.transform.parent.transform.BroadcastMessage("Damage", this.Damage, SendMessageOptions.DontRequireReceiver);
                }
                gameObject.active = false;
            }
            if (target && aliveTimer<timeDrop)
            {
                Vector3 direction = target.position - transform.position;
                float angle = Vector3.Angle(transform.forward, direction);
                Vector3 rot = Vector3.Cross(transform.forward, direction);
                // The cross product gives the axis that turns forward toward the target. It is
                // scaled by the angle in degrees and by force, so a target 90 degrees off with
                // force 0.1 gets 9 times the cross product.
                rigidbody.AddTorque(rot * angle * force);
            }
            // From 0, 18 steps of 0.23 reach 4.14, then 78 steps of 0.45 reach 39.24. Acceleration
            // stays there because values between 39 and 46 match no branch; the 0.01 growth
            // applies only when Acceleration starts at 46 or more.
            if(Acceleration<=4)
            {
                Acceleration += 0.23f;
            }
            if(Acceleration > 4 && Acceleration <= 39)
            {
                Acceleration += 0.45f;
            }
            if(Acceleration >= 46)
            {
                Acceleration += 0.01f;
            }
            // Speed is raised before it is applied to the velocity, and again afterwards while it
            // is at or below maxSpeed. Above maxSpeed it is clamped, and the next step applies
            // that clamped value.
            Speed += Acceleration * Time.deltaTime;
            transform.rigidbody.velocity = transform.forward * Speed;
            if(Speed<=this.maxSpeed)
            {
                Speed += Acceleration * Time.deltaTime;
            }
            else
            {
                Speed = this.maxSpeed;
            }
        }
        else
        {
            // Without a target the missile keeps flying along its current facing at its last
            // Speed, and the drop force above still applies.
            transform.rigidbody.velocity = transform.forward * Speed;
        }
    }
    
    /// <summary>
    /// Flares call this by name through BroadcastMessage, which makes the flare the missile's
    /// target.
    /// </summary>
    public virtual void IRFlare(GameObject t)
    {
        target = t.transform;
    }
    
    public virtual void SetTarget(Transform t)
    {
        target = t;
    }
    
    public virtual void SetTargetE(Transform t)
    {
        target = t;
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
        if(!target)
        {
            PM.GetExplosion(transform);
            gameObject.active = false;
            return ;
        }
        // Contacts during the first 1.5 seconds of flight are ignored; a missile without a target
        // has already detonated above.
        if(aliveTimer <= 1.5f)
        {
            return ;
        }
        var distance = Vector3.Distance(target.transform.position, transform.position);
        if(other.transform.tag == "Enemy")
        {
            PM.GetExplosion(transform);
            other.gameObject.BroadcastMessage("Damage", this.Damage, SendMessageOptions.DontRequireReceiver);
            gameObject.active = false;
        }
        if (other.transform.tag == "PlayerJet" || other.transform.tag == "PlayerHeli")
        {
            PM.GetExplosion(transform);
            other.gameObject.BroadcastMessage("Damage", this.Damage, SendMessageOptions.DontRequireReceiver);
            gameObject.active = false;
        }
        if(other.transform.tag == "EnemyNavy")
        {
            PM.GetBigExplosion(transform);
            other.gameObject.BroadcastMessage("Damage", this.Damage, SendMessageOptions.DontRequireReceiver);
            gameObject.active = false;
        }
        if(other.transform.tag == "OceanCollider")
        {
            PM.GetSplash(transform);
            gameObject.active = false;
        }
        if(other.transform.tag == "Ground")
        {
            PM.GetExplosion(transform);
            gameObject.active = false;
        }
        if(other.transform.tag == "IRFlare")
        {
            // distance is measured to the current target, so this needs the target within 3 units,
            // as when a flare has become the target.
            if(distance < 3)
            {
                PM.GetExplosion(transform);
                other.gameObject.active = false;
                gameObject.active = false;
            }
        }
    }

    /// <summary>
    /// Restores the flight state for reuse; Start then clears warningsent, rerolls rand and caches
    /// the originals again.
    /// </summary>
    public virtual void Reset()
    {
        Speed = original_Speed;
        Acceleration = original_Acceleration;
        aliveTimer = 0;
        timeDrop = original_timeDrop;
        Start();
    }
}
