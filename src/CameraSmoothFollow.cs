using System;
using UnityEngine;

/// <summary>
/// Eases the camera to a point behind and above the target and keeps it looking at the target.
/// </summary>
[Serializable]
public class CameraSmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10;
	public float height = 3;
	public float damping = 5;

	public virtual void LateUpdate()
	{
		if (!target) return;
		Vector3 wanted = target.position - target.forward * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
		transform.LookAt(target);
	}
}
