/*
 * Keeps a spawn point and returns the player to it whenever something tagged Player or PlayerJet
 * enters this trigger.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class FallThroughMeshReset : MonoBehaviour
{
    public Vector3 Playert;
    public GameObject Player;
    public FallThroughMeshReset()
    {
    }

    public virtual IEnumerator Start()
    {
        // Records the assigned Player's start position and writes it back a moment later.
        Playert = Player.transform.position;
        yield return new WaitForSeconds(0.001F);
        Player.transform.position = Playert;
    }

    public virtual void Update()
    {
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Every matching object is moved to the assigned Player's saved spot, not to its own start
        // position.
        if (other.gameObject.tag == "Player" || other.gameObject.tag == "PlayerJet")
            other.transform.position = Playert;
    }

    public virtual void Main()
    {
    }
}
