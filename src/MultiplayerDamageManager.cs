/// <summary>
/// Holds an object's hit points and ends the object at 0 or below by broadcasting Destroyed(true)
/// down its hierarchy. The RPC Damage also credits the shooter's object with UpdateScore(1); the
/// local overload gives no credit. Reset restores the values stored in Start.
/// </summary>
[System.Serializable]
public class MultiplayerDamageManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.AudioClip[] HitSound;
    public int HP;
    public bool player;
    public MultiplayerGameManager GM;
    public UnityEngine.GameObject MasterObj;
    public bool original_player;
    public int original_HP;
    public int updateScoreAmount;

    public MultiplayerDamageManager()
    {
        // Start records whatever HP holds at that point as original_HP.
        HP = 100;
    }

    public virtual void Start()
    {
        original_HP = HP;
    }

    [UnityEngine.RPC]
    public virtual void Damage(int damage, UnityEngine.NetworkViewID owner)
    {
        // A dead object (HP 0 or below) takes no more hits.
        if (HP <= 0)
        {
            return;
        }
        if (HitSound.Length > 0)
        {
            UnityEngine.AudioSource.PlayClipAtPoint(HitSound[UnityEngine.Random.Range(0, HitSound.Length)], this.transform.position);
        }
        HP = HP - damage;
        if (HP <= 0)
        {
            // Only the hit that takes HP across 0 awards the point.
            UnityEngine.NetworkView.Find(owner).gameObject.BroadcastMessage("UpdateScore", 1, UnityEngine.SendMessageOptions.DontRequireReceiver);
            Dead();
        }
    }

    public virtual void Damage(int damage)
    {
        if (HP <= 0)
        {
            return;
        }
        if (HitSound.Length > 0)
        {
            UnityEngine.AudioSource.PlayClipAtPoint(HitSound[UnityEngine.Random.Range(0, HitSound.Length)], this.transform.position);
        }
        HP = HP - damage;
        if (HP <= 0)
        {
            this.Dead();
        }
    }

    public virtual void Dead()
    {
        this.transform.BroadcastMessage("Destroyed", true);
    }

    public virtual void Reset()
    {
        HP = original_HP;
        player = original_player;
        Start();
    }
}
