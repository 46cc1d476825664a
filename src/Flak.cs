/*
 * On start, picks a random radius and damage within the configured ranges and sends a Damage
 * message to each collider with a rigidbody inside that sphere. It then deactivates its own object
 * after lifetime seconds. Reset calls Start again, so each reset starts a new explosion coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Flak : MonoBehaviour
{
	public float minradius;
	public float maxradius;
	public float mindamage;
	public float maxdamage;
	public int lifetime;

	public virtual void Start()
	{
		StartCoroutine(Explode());
	}

	public virtual void Update()
	{
	}

	public virtual void Reset()
	{
		Start();
	}

	public virtual IEnumerator Explode()
	{
		var radius = (float) UnityEngine.Random.Range(minradius, maxradius);
		var damage = (float) UnityEngine.Random.Range(mindamage, maxdamage);
		var explosionPos = transform.position;
		Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);
		int i = 0;
		for (int count = colliders.Length; i < count; i++)
		{
			var hit = colliders[i];
			// Colliders without a rigidbody are skipped, and objects with no Damage receiver are
			// ignored rather than raising an error.
			if ((bool) hit && (bool) hit.rigidbody)
				hit.gameObject.BroadcastMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
		}
		yield return new WaitForSeconds((float) lifetime);
		gameObject.active = false;
	}

	public virtual void Main()
	{
	}
}
