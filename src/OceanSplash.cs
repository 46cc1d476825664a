/*
 * On start, caches the OceanCollider component from the object tagged OceanCollider and plays the
 * audio on the object tagged SplashSound.
 */
using System;
using UnityEngine;

[Serializable]
public class OceanSplash : MonoBehaviour
{
	public OceanCollider oc;
    
	public virtual void Start()
	{
		oc = (OceanCollider) GameObject.FindWithTag("OceanCollider").GetComponent("OceanCollider");
		GameObject.FindWithTag("SplashSound").audio.Play();
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
