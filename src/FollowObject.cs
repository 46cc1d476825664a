/*
 * Each frame, copies a target's x and z onto this object and leaves y unchanged. Without an
 * assigned target, Start searches for a collider named TargetForWake.
 */
using System;
using UnityEngine;

[Serializable]
public class FollowObject : MonoBehaviour
{
	public GameObject t;
	public GameObject original_t;

	public virtual void Start()
	{
		original_t = t;
		if (t == null)
		{
			Vector3 center = transform.position;
			// Radius is 15 units, and the last matching collider found wins.
			Collider[] hitColliders = Physics.OverlapSphere(center, 15);
			int i = 0;
			for (int count = hitColliders.Length; i < count; i++)
			{
				var hit = hitColliders[i];
				if (hit.collider.transform.name == "TargetForWake")
				{
					t = hit.transform.gameObject;
				}
			}
		}
	}

	public virtual void Update()
	{
		if ((bool) t)
		{
			float temp_x = t.transform.position.x;
			var position = transform.position;
			position.x = temp_x;
			transform.position = position;
			float temp_z = t.transform.position.z;
			var position2 = transform.position;
			position2.z = temp_z;
			transform.position = position2;
		}
	}

	public virtual void Reset()
	{
		// Restores the inspector-assigned target before searching again.
		t = original_t;
		Start();
	}

	public virtual void Main()
	{
	}
}
