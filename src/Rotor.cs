/*
 * Spins a rotor at a speed driven by the player helicopter's throttle and sets the engine sound's
 * pitch from that speed.
 */
#region Imports

using System;
using UnityEngine;

#endregion

[Serializable]
public class Rotor : MonoBehaviour
{
	public float turn;
	public float maxspeed = 20.0f;
	public float minspeed = -0.25f;
	public float acceleration;
	public ao ia;
	public HeliMove hm;
	public bool SpinY = false;

	public void Start()
	{
		// Objects tagged Player and PlayerHeli must exist when Start runs.
		ia = (ao)GameObject.FindWithTag("Player").GetComponent("ao");
		hm = (HeliMove)GameObject.FindWithTag("PlayerHeli").GetComponent("HeliMove");
	}

	public void Update()
	{
		// Speed changes by throttle times acceleration per second and is clamped to the range
		// minspeed to maxspeed.
		turn += (hm.throttle * acceleration) * Time.deltaTime;
		if (turn > maxspeed)
			turn = maxspeed;
		else if (turn < minspeed)
			turn = minspeed;

		if (!SpinY)
		{
			// Rotates turn degrees each frame around local X, or around local Y when SpinY is set.
			transform.Rotate(turn, 0, 0 * Time.deltaTime);
			// Pitch rises with speed: at a maxspeed of 20 it is 0.5 + 20 * 0.08 = 2.1.
			audio.pitch = 0.5f + Mathf.Abs(turn) * 0.08f;
		}
		else
		{
			transform.Rotate(0, turn, 0 * Time.deltaTime);
		}
	}
}
