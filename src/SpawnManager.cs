/*
 * Releases queued enemy units from the PoolingManager one at a time. Each unit appears at a spawn
 * transform picked at random from four air or twelve naval points, which is then moved to a random
 * spot. Update works through the per-type counters in a fixed order and waits timeSpawn seconds
 * between spawns. It turns itself off when every counter reaches zero.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnManager : MonoBehaviour
{
    public bool Enabled;
    public int AlienFighterToSpawn;
    public int AlienCruiserToSpawn;
    public int EnemyLevel1ToSpawn;
    public int EnemyLevel2ToSpawn;
    public int EnemyLevel3ToSpawn;
    public int BattleshipToSpawn;
    public int SubmarineToSpawn;
    public int PatrolBoatToSpawn;
    public float timeSpawn;
    public int TotalUnitsSpawned;
    public float timetemp;
    public Transform spawnSpot;
    public Transform oldspawnSpot;
    public Transform AIRspawnSpot1;
    public Transform AIRspawnSpot2;
    public Transform AIRspawnSpot3;
    public Transform AIRspawnSpot4;
    public Transform NAVYspawnSpot1;
    public Transform NAVYspawnSpot2;
    public Transform NAVYspawnSpot3;
    public Transform NAVYspawnSpot4;
    public Transform NAVYspawnSpot5;
    public Transform NAVYspawnSpot6;
    public Transform NAVYspawnSpot7;
    public Transform NAVYspawnSpot8;
    public Transform NAVYspawnSpot9;
    public Transform NAVYspawnSpot10;
    public Transform NAVYspawnSpot11;
    public Transform NAVYspawnSpot12;
    public PoolingManager PM;
    
    public virtual void Start()
    {
        timetemp = Time.time;
        PM = (PoolingManager) GameObject.FindWithTag("PoolManager").GetComponent("PoolingManager");
        // Seeds Unity's global random generator from the clock ticks cast to int, which affects
        // every other user of UnityEngine.Random.
        UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
    }
    
    /// <summary>
    /// Moves the given transform itself, so later calls see its new position. x and z become a
    /// random point up to 247 units from the world origin: insideUnitCircle scaled by an integer
    /// from 68 to 247. y is kept.
    /// </summary>
    public virtual Transform RandomizeSpawnPoint(Transform s)
    {
        var insideUnitCircle = new Vector2();
        insideUnitCircle.x = s.transform.position.x;
        insideUnitCircle.y = s.transform.position.z;
        insideUnitCircle = UnityEngine.Random.insideUnitCircle * UnityEngine.Random.Range(68, 248);
        var offset = insideUnitCircle.x;
        var position = s.transform.position;
        position.x = offset;
        s.transform.position = position;
        offset = insideUnitCircle.y;
        position = s.transform.position;
        position.z = offset;
        s.transform.position = position;
        return s;
    }
    
    /// <summary>
    /// Remembers the previous spot so that the same transform is not returned twice in a row.
    /// </summary>
    public virtual void ChooseSpawn(string Type)
    {
        if (spawnSpot) {
            oldspawnSpot = spawnSpot;
        }
        // The integer overload gives 0 to 25. For Navy, every value maps to a spot, two values
        // each, except NAVYspawnSpot5, which takes 8 to 11 for a 4 in 26 chance. For Air, only 0
        // to 7 pick a spot.
        float roll = UnityEngine.Random.Range(0, 26);
        if (Type == "Navy") {
            if (roll < 2) {
                spawnSpot = NAVYspawnSpot1;
            }
            if (roll >= 2 && roll < 4) {
                spawnSpot = NAVYspawnSpot2;
            }
            if (roll >= 4 && roll < 6) {
                spawnSpot = NAVYspawnSpot3;
            }
            if (roll >= 6 && roll < 8) {
                spawnSpot = NAVYspawnSpot4;
            }
            if (roll >= 8 && roll < 12) {
                spawnSpot = NAVYspawnSpot5;
            }
            if (roll >= 12 && roll < 14) {
                spawnSpot = NAVYspawnSpot6;
            }
            if (roll >= 14 && roll < 16) {
                spawnSpot = NAVYspawnSpot7;
            }
            if (roll >= 16 && roll < 18) {
                spawnSpot = NAVYspawnSpot8;
            }
            if (roll >= 18 && roll < 20) {
                spawnSpot = NAVYspawnSpot9;
            }
            if (roll >= 20 && roll < 22) {
                spawnSpot = NAVYspawnSpot10;
            }
            if (roll >= 22 && roll < 24) {
                spawnSpot = NAVYspawnSpot11;
            }
            if (roll >= 24 && roll < 26) {
                spawnSpot = NAVYspawnSpot12;
            }
        }
        if (Type == "Air") {
            if (roll < 2) {
                spawnSpot = AIRspawnSpot1;
            }
            if (roll >= 2 && roll < 4) {
                spawnSpot = AIRspawnSpot2;
            }
            if (roll >= 4 && roll < 6) {
                spawnSpot = AIRspawnSpot3;
            }
            if (roll >= 6 && roll < 8) {
                spawnSpot = AIRspawnSpot4;
            }
        }
        // An Air roll of 8 or more leaves spawnSpot unchanged, so it equals the old spot and
        // another roll is made; a repeat of the previous spot does the same. After the recursive
        // call returns, the spot is randomized again here, so its final position comes from this
        // last call.
        if(spawnSpot == oldspawnSpot)
        {
            this.ChooseSpawn(Type);
        }
        spawnSpot = this.RandomizeSpawnPoint(spawnSpot);
    }
    
    public virtual void Update()
    {
        if(!Enabled)
        {
            return ;
        }
        // Each block spawns one unit once timeSpawn has passed. Resetting timetemp makes every
        // later block in the same frame return early, so with timeSpawn at zero or more at most
        // one unit spawns per frame. Types earlier in this order are used up before later ones
        // begin.
        if(AlienFighterToSpawn > 0)
        {
            if(Time.time <= timetemp + timeSpawn)
            {
                return ;
            }
            timetemp = Time.time;
            ChooseSpawn("Air");
            PM.GetAlienFighter(spawnSpot);
            AlienFighterToSpawn--;
            TotalUnitsSpawned++;
        }
        if(AlienCruiserToSpawn > 0)
        {
            if(Time.time <= timetemp + timeSpawn)
            {
                return ;
            }
            timetemp = Time.time;
            ChooseSpawn("Air");
            PM.GetAlienCruiser(spawnSpot);
            AlienCruiserToSpawn--;
            TotalUnitsSpawned++;
        }
        if(BattleshipToSpawn > 0)
        {
            if(Time.time <= timetemp + timeSpawn)
            {
                return ;
            }
            timetemp = Time.time;
            ChooseSpawn("Navy");
            PM.GetBattleship(spawnSpot);
            BattleshipToSpawn--;
            TotalUnitsSpawned++;
        }
        if(SubmarineToSpawn > 0)
        {
            if(Time.time <= timetemp + timeSpawn)
            {
                return ;
            }
            timetemp = Time.time;
            ChooseSpawn("Navy");
            PM.GetSubmarine(spawnSpot);
            SubmarineToSpawn--;
            TotalUnitsSpawned++;
        }
        if(PatrolBoatToSpawn > 0)
        {
            if(Time.time <= timetemp + timeSpawn)
            {
                return ;
            }
            timetemp = Time.time;
            ChooseSpawn("Navy");
            PM.GetPatrolBoat(spawnSpot);
            PatrolBoatToSpawn--;
            TotalUnitsSpawned++;
        }
        if(EnemyLevel1ToSpawn > 0)
        {
            if(Time.time <= timetemp + timeSpawn)
            {
                return ;
            }
            timetemp = Time.time;
            ChooseSpawn("Air");
            PM.GetEnemy(spawnSpot);
            EnemyLevel1ToSpawn--;
            TotalUnitsSpawned++;
        }
        if(EnemyLevel2ToSpawn > 0)
        {
            if(Time.time <= timetemp + timeSpawn)
            {
                return ;
            }
            timetemp = Time.time;
            ChooseSpawn("Air");
            PM.GetEnemy1(spawnSpot);
            EnemyLevel2ToSpawn--;
            TotalUnitsSpawned++;
        }
        if(EnemyLevel3ToSpawn > 0)
        {
            if(Time.time <= timetemp + timeSpawn)
            {
                return ;
            }
            timetemp = Time.time;
            ChooseSpawn("Air");
            PM.GetEnemy2(spawnSpot);
            EnemyLevel3ToSpawn--;
            TotalUnitsSpawned++;
        }
        // Reached only when no block returned early; disables the spawner once all eight counters
        // are exactly zero.
        if(EnemyLevel1ToSpawn == 0 && EnemyLevel2ToSpawn == 0 && EnemyLevel3ToSpawn == 0 && BattleshipToSpawn == 0 && SubmarineToSpawn == 0 && PatrolBoatToSpawn == 0 && AlienFighterToSpawn == 0 && AlienCruiserToSpawn == 0)
        {
            Enabled = false;
        }
    }
}
