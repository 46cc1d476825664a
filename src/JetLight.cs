/*
 * Makes a light flicker and drift slightly around where it started. Start records the light's base
 * color and position and gives each axis a random starting phase. Update then scales that base
 * color by a sine factor and moves the light. Start must run before the first Update.
 */
using UnityEngine;

[System.Serializable]
public class JetLight : MonoBehaviour
{
	private Color MyColor;

	private Vector3 MyPos;

	private float MyRandom;

	private float MyMove;

	private float MoveX;

	private float MoveY;

	private float MoveZ;

	public JetLight()
	{
	}

	public virtual void Start()
	{
		MyColor = ((Light)GetComponent(typeof(Light))).color;

		MyPos = transform.position;

		// The integer overload gives a whole number from 0 to 999, so each axis starts its sine at
		// a different point.
		MoveX = Random.Range(0, 1000);

		MoveY = Random.Range(0, 1000);

		MoveZ = Random.Range(0, 1000);
	}

	public virtual void Update()
	{
		Light light = (Light)GetComponent(typeof(Light));

		// Scaling the color saved in Start, rather than the current one, stops the dimming from
		// compounding each frame.
		light.color = MyColor * PowerCol();

		PowerPos();
	}

	public virtual void PowerPos()
	{
		MoveX += 18.6f * Time.deltaTime;

		MoveY += 20.4f * Time.deltaTime;

		MoveZ += 14.9f * Time.deltaTime;

		float offsetX = 0.005f * Mathf.Sin(MoveX);

		float offsetY = 0.005f * Mathf.Sin(MoveY);

		float offsetZ = 0.005f * Mathf.Sin(MoveZ);

		// The offsets are added to the start position, so the light stays within 0.005 units of it
		// on each axis.
		float x = MyPos.x + offsetX;

		Vector3 position = transform.position;

		position.x = x;

		transform.position = position;

		float y = MyPos.y + offsetY;

		Vector3 position2 = transform.position;

		position2.y = y;

		transform.position = position2;

		float z = MyPos.z + offsetZ;

		Vector3 position3 = transform.position;

		position3.z = z;

		transform.position = position3;
	}

	public virtual float PowerCol()
	{
		float phase = MyRandom + (Time.time + 0.2f) * 0.8f;

		// With MyRandom at 0 and Time.time at 1.05, the phase is 1.0, which becomes 0 here, so the
		// factor is 0.9.
		phase -= Mathf.Floor(phase);

		float wave = Mathf.Sin(phase * 2.0f * Mathf.PI);

		// This maps the sine's range of -1 to 1 onto a brightness factor of 0.8 to 1.0.
		return wave * 0.1f + 0.9f;
	}

	public virtual void Main()
	{
	}

}
