/*
 * On a collision with an object whose tag is listed, plays a random hit clip and, if a
 * DamageManager is attached, broadcasts Damage to this object.
 */
using System;
using UnityEngine;

[Serializable]
public class FlightOnHit : MonoBehaviour
{
	public string[] Tag;
	public int Damage;
	public AudioClip[] SoundOnHit;

	public virtual void OnCollisionEnter(Collision collision)
	{
		bool tagMatched = false;
		for (int i = 0; i < Tag.Length; i++)
		{
			if (collision.gameObject.tag == Tag[i])
			{
				tagMatched = true;
			}
		}
		// An empty SoundOnHit suppresses the damage as well as the sound.
		if (tagMatched && SoundOnHit.Length > 0)
		{
			AudioSource.PlayClipAtPoint(SoundOnHit[UnityEngine.Random.Range(0, SoundOnHit.Length)], transform.position);
			if ((bool) GetComponent("DamageManager"))
			{
				gameObject.BroadcastMessage("Damage", Damage);
			}
		}
	}

	public virtual void Main()
	{
	}
}
