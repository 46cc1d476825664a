using System;
using UnityEngine;

/// <summary>
/// Tilt steering: reads the accelerometer each frame into GetAxisH and GetAxisV (-1 to 1). The
/// gyro toggles switch it on and off through enabled.
/// </summary>
[Serializable]
public class Accelero : MonoBehaviour
{
	public float GetAxisH;
	public float GetAxisV;

	public virtual void Update()
	{
		GetAxisH = Mathf.Clamp(Input.acceleration.x, -1, 1);
		GetAxisV = Mathf.Clamp(Input.acceleration.y, -1, 1);
	}
}
