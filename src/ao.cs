using System;
using UnityEngine;

/// <summary>
/// The virtual stick: the on-screen controls write axisH and axisV, and the movement scripts read
/// them through InputGetAxis as they would read Input.GetAxis.
/// </summary>
[Serializable]
public class ao : MonoBehaviour
{
	public float axisH;
	public float axisV;

	public virtual float InputGetAxis(string axis)
	{
		if (axis == "Horizontal") return axisH;
		if (axis == "Vertical") return axisV;
		return 0;
	}
}
