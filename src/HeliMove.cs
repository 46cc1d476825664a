using System;
using UnityEngine;

/// <summary>
/// The single-player helicopter (on the PlayerHeli object). It moves as MultiplayerHeliMove's
/// InputMovement does, without the network parts: SpeedUp and SpeedDown set the throttle, the
/// vertical axis climbs and the horizontal axis yaws, from the virtual stick or, with Gyro, from
/// the tilt.
/// </summary>
[Serializable]
public class HeliMove : MonoBehaviour
{
	public float turn = 30;
	public float tur, maxtur = 5, mintur = -5;
	public float speed;
	public float maxspeed = 20;
	public float minspeed = -0.25f;
	public float acceleration = 5, acceleration2 = 5;
	public float throttle;
	public ao ia;
	public Accelero Accelero;

	public bool SpeedUp, SpeedDown, Gyro;

	private float yaw, y;

	public virtual void Start()
	{
		ia = (ao)GameObject.FindWithTag("Player").GetComponent("ao");
	}

	public virtual void Update()
	{
		if (SpeedUp == true) throttle = 1;
		if (SpeedDown == true) throttle = -1;
		if (SpeedUp == false && SpeedDown == false) throttle = 0;

		float h = Gyro ? Accelero.GetAxisH : ia.InputGetAxis("Horizontal");
		float v = Gyro ? Accelero.GetAxisV : ia.InputGetAxis("Vertical");

		speed += throttle * acceleration * Time.deltaTime;
		if (speed > maxspeed) speed = maxspeed;
		else if (speed < minspeed) speed = minspeed;
		transform.Translate(0, 0, speed * Time.deltaTime);

		y = v * tur * Time.deltaTime;
		transform.Translate(0, y, 0);

		tur += v * acceleration2 * Time.deltaTime;
		if (tur > maxtur) tur = maxtur;
		else if (tur < mintur) tur = mintur;

		yaw = h * Time.deltaTime * turn;
		transform.Rotate(0, yaw, 0);
	}
}
