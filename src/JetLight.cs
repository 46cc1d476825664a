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
		// Caches the starting colour so each frame scales the original rather than compounding on
		// the last frame's result.
		MyColor = ((Light)GetComponent(typeof(Light))).color;

		MyPos = transform.position;

		// The integer overload returns whole-number phases from 0 to 999.
		float num = MoveX = Random.Range(0, 1000);

		float num2 = MoveY = Random.Range(0, 1000);

		MoveZ = Random.Range(0, 1000);
	}

	public virtual void Update()
	{
		Light light = (Light)GetComponent(typeof(Light));

		Color color = light.color = MyColor * PowerCol();

		PowerPos();
	}

	public virtual void PowerPos()
	{
		// The offset is rebuilt from MyPos each frame, so the light stays within ±0.005 of its
		// start instead of drifting.
		MoveX += 18.6f * Time.deltaTime;

		MoveY += 20.4f * Time.deltaTime;

		MoveZ += 14.9f * Time.deltaTime;

		float offsetX = 0.005f * Mathf.Sin(MoveX);

		float offsetY = 0.005f * Mathf.Sin(MoveY);

		float offsetZ = 0.005f * Mathf.Sin(MoveZ);

		float num4 = MyPos.x + offsetX;

		Vector3 position = transform.position;

		float num5 = position.x = num4;

		Vector3 vector = transform.position = position;

		float num6 = MyPos.y + offsetY;

		Vector3 position2 = transform.position;

		float num7 = position2.y = num6;

		Vector3 vector2 = transform.position = position2;

		float num8 = MyPos.z + offsetZ;

		Vector3 position3 = transform.position;

		float num9 = position3.z = num8;

		Vector3 vector3 = transform.position = position3;
	}

	public virtual float PowerCol()
	{
		float phase = MyRandom + (Time.time + 0.20000000298023224f) * 0.8f;

		phase -= Mathf.Floor(phase);

		// One full sine cycle every 1.25 s, so the colour multiplier swings between 0.8 and 1.0.
		float wave = Mathf.Sin(phase * 2.0f * Mathf.PI);

		return wave * 0.1f + 0.9f;
	}

	public virtual void Main()
	{
	}

}
