/*
 * Tilts the local helicopter model toward its controls while MS.Activated is true. Roll aims at 15
 * degrees per unit of horizontal axis and pitch at 5 degrees per unit of negated hm throttle, each
 * moving at rs degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class MultiplayerHeliTiltMove : MonoBehaviour
{
    public ao ia;

    public float rs;
    public MultiplayerHeliMove hm;

    public MultiplayerScore MS;

    // Use this for initialization
     void Start() => this.ia = (ao)GameObject.FindWithTag("BC").GetComponent("ao");

    // Update is called once per frame
    public virtual void Update()
    {
        bool t = MS.Activated == true;

        if (t)
        {
            var h = ia.InputGetAxis("Horizontal");
            var v = hm.throttle * -1;

            // MoveTowardsAngle takes the short way around, so a stored z of 350 moves toward -15;
            // rs 30 at 0.02 s steps 0.6 degrees per frame.
            var roll = Mathf.MoveTowardsAngle(transform.localEulerAngles.z, h * 15f, rs *Time.deltaTime);
            var localEulerAngles = transform.localEulerAngles;
            localEulerAngles.z = roll;

            var transEulerAngles = localEulerAngles;

            this.transform.localEulerAngles = transEulerAngles;

            // The pitch is read after the roll is written; throttle 1 targets -5 degrees.
            var pitch = Mathf.MoveTowardsAngle(transform.localEulerAngles.x, v * 5f, rs * Time.deltaTime);
            var localEulerAngles2 = transform.localEulerAngles;
            localEulerAngles2.x = pitch;

            var eulerAngles = localEulerAngles2;

            transform.localEulerAngles = eulerAngles;
        }
    }
}
