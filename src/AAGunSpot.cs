/*
 * Component whose Start and Update callbacks are empty, so it adds no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class AAGunSpot : MonoBehaviour
{
	public virtual void Start()
	{
		return;
	}

	public virtual void Update()
	{
		return;
	}
}
