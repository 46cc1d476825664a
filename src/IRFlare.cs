/*
 * Releases a decoy that, on Start, tells every collider within radius to retarget onto it. It then
 * drifts down with random sideways jitter and deactivates after a random lifetime. Objects tagged
 * HomingMissile that touch it are retargeted as well, and both objects are destroyed when they are
 * within 0.3 units of each other.
 */
using System;
using UnityEngine;

[Serializable]
public class IRFlare : MonoBehaviour
{
    public float fallSpeed;
    public float radius;
    public float lifetimemin;
    public float lifetimemax;
    public PoolingManager PM;
    
    public virtual void Start()
    {
        PM = ((PoolingManager) GameObject.FindWithTag("PoolManager").GetComponent("PoolingManager"));
        Vector3 center = transform.position;
        // The lure is sent only once here, so missiles that come within the radius later are
        // retargeted only by trigger contact.
        Collider[] hitColliders = Physics.OverlapSphere(center, this.radius);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            hitColliders[i].gameObject.BroadcastMessage("IRFlare", gameObject, SendMessageOptions.DontRequireReceiver);
        }
        var lifetime = UnityEngine.Random.Range(lifetimemin, lifetimemax);
        StartCoroutine(LifeTime(lifetime));
    }

    public virtual System.Collections.IEnumerator LifeTime(float l)
    {
        yield return new WaitForSeconds(l);
        gameObject.active = false;
    }

    public virtual void Update()
    {
        // The integer range gives 1 to 19, so each drift has a 10 in 19 chance. Both can fire in
        // the same frame and cancel out.
        if(UnityEngine.Random.Range(1, 20) >= 10)
        {
            transform.Translate(Vector3.left * fallSpeed / 2 * Time.deltaTime);
        }
        if(UnityEngine.Random.Range(1, 20) >= 10)
        {
            transform.Translate(Vector3.right * fallSpeed / 2 * Time.deltaTime);
        }
        transform.Translate(Vector3.down * fallSpeed * Time.deltaTime);
    }
    
    public virtual void OnTriggerEnter(Collider other)
    {
        var distance = Vector3.Distance(other.transform.position, transform.position);
        if(other.transform.tag == "HomingMissile")
        {
            other.gameObject.BroadcastMessage("IRFlare", gameObject, SendMessageOptions.DontRequireReceiver);
        }
        if(other.transform.tag == "HomingMissile")
        {
            if(distance < 0.3f)
            {
                PM.GetExplosion(transform);
                other.gameObject.active = false;
                gameObject.active = false;
            }
        }
    }

    /// <summary>
    /// Rerunning Start when the flare is reused sends the lure again and starts a new lifetime
    /// coroutine.
    /// </summary>
    public virtual void Reset()
    {
        Start();
    }
}
