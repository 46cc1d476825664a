/*
 * Spins a rotor by adding the linked MultiplayerHeliMove throttle into a clamped turn rate, and
 * for the non-Y rotor sets the audio pitch from that rate.
 */
using UnityEngine;
using System;
[Serializable]
public class MultiplayerRotor : MonoBehaviour {
    public float turn;
    public float maxspeed;
    public float minspeed;
    public float acceleration;
    public AudioSource ia;
    public MultiplayerHeliMove hm;
    public bool SpinY= false;
    public MultiplayerRotor() {
        maxspeed = 20;
        minspeed = -0.25f;
       
    }
    public virtual void Start() {
    }
    public virtual void Update() {
        try {
            turn = turn + hm.throttle * acceleration * Time.deltaTime;
            // turn is kept between minspeed and maxspeed, which default to -0.25 and 20.
            if (turn > maxspeed) turn = maxspeed;
            else if (turn < minspeed) turn = minspeed;
            if (!SpinY) {
                // At the cap of 20 the pitch is 0.5 + 20 × 0.08 = 2.1; at zero turn it is 0.5.
                this.audio.pitch = 0.5f + Mathf.Abs(turn) * 0.08f;
                // turn is applied in degrees per frame; only the zero z term is scaled by
                // deltaTime.
                transform.Rotate(turn, 0, (0) * Time.deltaTime);
            }
            else transform.Rotate(0, turn, (0) * Time.deltaTime);
        } catch (Exception) {
            // If hm or the audio is missing, the rotor still spins, once, about its own axis.
            if (!SpinY) transform.Rotate(turn, 0, (0) * Time.deltaTime);
            else transform.Rotate(0, turn, (0) * Time.deltaTime);
        }
    }
    public virtual void Main() {

    }
}
