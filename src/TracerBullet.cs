/*
 * Pushes a bullet forward at a speed that grows every frame, spinning it about its forward axis
 * with torque proportional to that speed.
 */
using System;
using UnityEngine;

[Serializable]
public class TracerBullet : MonoBehaviour
{
    public float Speed;
    public float Acceleration;
    public float initialVelocity;
    public float RandomBulletShowUpChance;
    
    public virtual void Update()
    {
        // Acceleration climbs by 5 until it passes 60, for example reaching 65 from 0 after 13
        // frames. It then holds, because 60 to 80 matches neither branch.
        if(Acceleration <= 60)
        {
            Acceleration += 5;
        }
        if (Acceleration >= 80) {
            Acceleration -= 1;
        }
        Speed += Acceleration * Time.deltaTime;
        rigidbody.AddTorque(transform.forward * Speed * Time.deltaTime);
        transform.rigidbody.velocity = transform.forward * Speed;
    }
}
