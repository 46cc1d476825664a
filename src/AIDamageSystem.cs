/*
 * Tracks hit points for an object. Each hit plays a random hit clip and subtracts damage, and the
 * hit that takes HP to zero or below spawns the death effect, passes on the velocity and destroys
 * the object.
 */
using System;
using UnityEngine;

[Serializable]
public class AIDamageSystem : MonoBehaviour
{
	public AudioClip[] HitSound;
	public GameObject Effect;
	public int HP;

	public virtual void ApplyDamage( int damage, GameObject killer )
	{
		// Once HP is zero or less, further hits are ignored, so HP 10 hit for 15 drops to -5 and
		// triggers Dead just once.
		if (HP <= 0)
		{
			return;
		}
		if (HitSound.Length > 0)
		{
			AudioSource.PlayClipAtPoint(HitSound[UnityEngine.Random.Range(0, HitSound.Length)], transform.position);
		}
		HP -= damage;
		if (HP <= 0)
		{
			Dead();
		}
		return;
	}

	public virtual void Dead()
	{
		if ((bool)Effect)
		{
			GameObject effectObject = (GameObject)UnityEngine.Object.Instantiate(Effect, transform.position, transform.rotation);
			if ((bool)GetComponent<Rigidbody>() && (bool)effectObject.GetComponent<Rigidbody>())
			{
				effectObject.GetComponent<Rigidbody>().velocity = this.GetComponent<Rigidbody>().velocity;
			}
		}
		UnityEngine.Object.Destroy(gameObject);
		return;
	}
}
