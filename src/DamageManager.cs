/*
 * Tracks hit points for an object and plays a hit sound when it is damaged. On death it spawns
 * explosions from the tagged PoolingManager and reports to the tagged GameManager. Damage lowers
 * HP and calls Dead once HP reaches zero or below. Dead ends the game for the player; otherwise it
 * adds score and checks for level completion. It then hides the object. Reset restores the
 * starting values for another use.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageManager : MonoBehaviour
{
    public AudioClip[] HitSound;
    public int HP;
    public PoolingManager PM;
    public bool player;
    public GameManager GM;
    public GameObject MasterObj;
    public bool original_player;
    public int original_HP;
    public int updateScoreAmount;
    public bool BigExplosions;
    public DamageManager()
    {
        HP = 100;
    }

    public virtual void Start()
    {
        original_HP = HP;
        PM = (PoolingManager)GameObject.FindWithTag("PoolManager").GetComponent("PoolingManager");
        GM = (GameManager)GameObject.FindWithTag("GameManager").GetComponent("GameManager");
    }

    public virtual void Damage(int damage)
    {
        // Hits are ignored once HP is zero or below.
        if (HP <= 0)
            return;
        // Random.Range with int bounds excludes the upper one, so the index is always valid.
        if (HitSound.Length > 0)
            AudioSource.PlayClipAtPoint(HitSound[UnityEngine.Random.Range(0, HitSound.Length)], transform.position);
        HP -= damage;
        if (HP <= 0)
            Dead();
    }

    public virtual void Dead()
    {
        // The int overload returns 0 to 9. Values 0 to 5, six of the ten, choose the regular
        // explosion; the other four choose the alternate one.
        float explosionRoll = UnityEngine.Random.Range(0, 10);
        if (BigExplosions == true)
            PM.GetPlasmaExplosion(transform);
        else if (explosionRoll <= 5.0f)
            PM.GetExplosion(transform);
        else
            PM.GetOtherExplosion(transform);
        if (player)
        {
            GM.StartCoroutine(GM.GameOver());
        }
        else
        {
            if (updateScoreAmount > 0)
            {
                GM.UpdateScore(updateScoreAmount);
                GM.UpdateKills(1);
            }
            GM.CheckLevelComplete();
        }
        // When MasterObj is set, that object is exploded and hidden instead of this one.
        if ((bool)MasterObj)
        {
            PM.GetExplosion(transform);
            PM.GetOtherExplosion(MasterObj.transform);
            MasterObj.gameObject.active = false;
        }
        else
        {
            this.gameObject.active = false;
            PM.GetOtherExplosion(transform);
        }
    }

    /// <summary>
    /// Reruns Start so the manager lookups are repeated; Start also sets original_HP to the
    /// restored HP.
    /// </summary>
    public virtual void Reset()
    {
        HP = original_HP;
        player = original_player;
        Start();
    }

    public virtual void Main()
    {
    }
}
