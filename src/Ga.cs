/*
 * Has no behaviour: every method body is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class Ga : MonoBehaviour
{
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
