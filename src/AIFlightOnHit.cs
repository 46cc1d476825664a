/*
 * On each collision, checks the other object's tag against the Tag list. On a match it plays a
 * random hit clip and passes Damage, with the other object as killer, to this object's
 * AIDamageSystem if it has one.
 */
using System;
using UnityEngine;

[Serializable]
public class AIFlightOnHit : MonoBehaviour
{
    public String[] Tag;
    public int Damage;
    public AudioClip[] SoundOnHit;

    public virtual void OnCollisionEnter(Collision collision)
	{
		var tagMatched = false;
		for (var i = 0; i < Tag.Length; i++)
		{
			// The loop does not stop at a match, but several matches still count as a single hit.
			if (collision.gameObject.tag == Tag[i])
			{
				tagMatched = true;
			}
		}
		if (tagMatched)
		{
			if (SoundOnHit.Length > 0)
			{
				AudioSource.PlayClipAtPoint(SoundOnHit[UnityEngine.Random.Range(0, SoundOnHit.Length)], transform.position);
			}
			if ((bool)GetComponent<AIDamageSystem>())
			{
				var aIDamageSystem = ((AIDamageSystem)GetComponent("AIDamageSystem"));
				aIDamageSystem.ApplyDamage(Damage, collision.gameObject);
			}
		}
		return;
	}
}
