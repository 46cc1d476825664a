/*
 * Restarts particle emission when Unity sends the Reset message.
 */
#region Imports

using System;
using UnityEngine;

#endregion

[Serializable]
public class ResetParticleEmit : MonoBehaviour
{
	public void Start()
	{
	}

	public void Update()
	{
	}

	public void Reset()
	{
		// Tries the legacy emitter first; if that access throws, it clears and replays the
		// particle system when one is present.
		try
		{
			particleSystem.particleEmitter.emit = true;
			particleSystem.particleEmitter.Emit();
		}
		catch (Exception)
		{
			if (gameObject.particleSystem)
			{
				gameObject.particleSystem.Clear();
				gameObject.particleSystem.Play();
			}
		}
	}
}
