/*
 * Pulses the attached light by setting its intensity to the sine of elapsed time every frame.
 */
#region Imports

using System;
using UnityEngine;

#endregion

[Serializable]
public class Light_Pulse_Script : MonoBehaviour
{
	public void Update()
	{
		light.intensity = Mathf.Sin(Time.time);
	}
}
