/*
 * Preallocates fixed-size pools of disabled prefab copies when the scene starts and hands them out
 * on request. Start builds the five Alien Invasion pools only when the LevelSetupManager found by
 * the tag "LSM" has AlienInvasionOption set, and builds every other pool regardless. Each pool
 * pairs an array, a prefab, an Inspector size and an index counter. Its Get method takes the first
 * inactive copy, switches it on, gives it the spawn point's position and rotation, and broadcasts
 * "Reset" to it. The active flag alone marks which copies are in use, and Start must run before
 * any getter because it fills the arrays.
 */
using UnityEngine;

[System.Serializable]
public class PoolingManager : MonoBehaviour {

	//Alien Invasion Stuff
	public Transform[] AB;	//Alien Bullet
	/// <summary>
	/// Start clones this prefab ABPoolSize times into AB when the Alien Invasion option is on;
	/// every pool below repeats the same array, prefab, size and counter pattern.
	/// </summary>
	public Transform AlienBullet;
	/// <summary>
	/// Number of copies Start builds. A size of 0 leaves the pool empty, so its getter never finds
	/// a copy, and the getters that return a Transform give null.
	/// </summary>
	public int ABPoolSize;
	/// <summary>
	/// Holds the index of the copy handed out by the last call, or -1 after a search that found
	/// none. The getters here read it only right after setting it.
	/// </summary>
	public int ABNum=0;

	public Transform[] PE;	//Plasma Explosion
	public Transform PlasmaExplosion;
	public int PEPoolSize;
	public int PENum;

	public Transform[] AM;	//Alien Missile
	public Transform AlienMissile;
	public int AMPoolSize;
	public int AMNum=0;

	public Transform[] AF;	//Alien Fighter
	public Transform AlienFighter;
	public int AFPoolSize;
	public int AFNum;

	public Transform[] AC;	//Alien Cruiser
	public Transform AlienCruiser;
	public int ACPoolSize;
	public int ACNum;

	//Scene01 Stuff

	public Transform[] E;	//Enemy
	public Transform Enemy;
	public int EnemyPoolSize;
	public int ENum;

	public Transform[] E1;	//Enemy1
	public Transform Enemy1;
	public int Enemy1PoolSize;
	public int ENum1;

	public Transform[] E2;	//Enemy2
	public Transform Enemy2;
	public int Enemy2PoolSize;
	public int ENum2;

	public Transform[] F;	//Friendly
	public Transform Friendly;
	public int FriendlyPoolSize;
	public int FNum;

	public Transform[] B;	//Bullet
	public Transform Bullet;
	public int BulletPoolSize;
	public int BNum;

	public Transform[] BF;	//BulletF
	public Transform BulletF;
	public int BulletFPoolSize;
	public int BFNum;

	public Transform[] BH;	//BulletHit
	public Transform BulletHit;
	public int BulletHitPoolSize;
	public int BHNum=-1;

	public Transform[] MF;	//MuzzleFlash
	public Transform MuzzleFlash;
	public int MuzzleFlashPoolSize;
	public int MFNum;

	public Transform[] EX;	//Explosion
	public Transform Explosion;
	public int ExplosionPoolSize;
	public int EXNum=-1;

	public Transform[] FE;	//FlakExplosion
	public Transform FlakExplosion;
	public int FlakExplosionPoolSize;
	public int FENum;

	//Scene02 Stuff

	public Transform[] R;	//Rocket
	public Transform Rocket;
	public int RocketPoolSize;
	public int RNum=-1;

	public Transform[] M;	//Missile
	public Transform Missile;
	public int MissilePoolSize;
	public int MNum;

	public Transform[] T;	//Torpedo
	public Transform Torpedo;
	public int TorpedoPoolSize;
	public int TNum=-1;

	public Transform[] IR;	//IRFlare
	public Transform IRFlare;
	public int IRFlarePoolSize;
	public int IRNum;

	public Transform[] BE;	//BigExplosion
	public Transform BigExplosion;
	public int BigExplosionPoolSize;
	public int BENum;

	public Transform[] OE;	//OtherExplosion
	public Transform OtherExplosion;
	public int OtherExplosionPoolSize;
	public int OENum;

	public Transform[] SP;	//Splash
	public Transform Splash;
	public int SplashPoolSize;
	public int SPNum;

	public Transform[] PB;	//PatrolBoat
	public Transform PatrolBoat;
	public int PatrolBoatPoolSize;
	public int PBNum;

	public Transform[] S;	//Submarine
	public Transform Submarine;
	public int SubmarinePoolSize;
	public int SNum;

	public Transform[] BS;	//Battleship
	public Transform Battleship;
	public int BattleshipPoolSize;
	public int BSNum;

	public Transform[] B2;	//Bullet2
	public Transform Bullet2;
	public int Bullet2PoolSize;
	public int B2Num;

	//LevelSetupManager for Options

	public LevelSetupManager LSM;

	//Basic Loop Starter

	public int i=0;

	/// <summary>
	/// Each pool array is created at its Inspector size and filled with copies placed at the origin
	/// with no rotation. The getters loop up to the size fields rather than the array lengths, so
	/// those fields must still match what Start built.
	/// </summary>
	public void Start () {

		//Initializations


		// Every pool counter starts at -1. Each getter sets its counter back to -1 when its search
		// starts and to the found index when a copy is free, so the check reads that search alone.
		PENum=-1;
		ABNum=-1;
		AMNum=-1;
		AFNum=-1;
		ACNum=-1;
		ENum=-1;
		ENum1=-1;
		ENum2=-1;
		FNum=-1;
		BNum=-1;
		BFNum=-1;
		BHNum=-1;
		MFNum=-1;
		EXNum=-1;
		FENum=-1;
		RNum=-1;
		MNum=-1;
		TNum=-1;
		IRNum=-1;
		BENum=-1;
		OENum=-1;
		SPNum=-1;
		PBNum=-1;
		SNum=-1;
		BSNum=-1;
		B2Num=-1;

		int j;

		// Needs a scene object tagged "LSM" that carries a LevelSetupManager. The component is
		// looked up by its type name as a string and then cast.
		LSM = (LevelSetupManager)GameObject.FindWithTag("LSM").GetComponent("LevelSetupManager");

		// When the option is off, Start fills none of the five Alien arrays, so their getters rely
		// on arrays this method did not build.
		if (LSM.AlienInvasionOption==true) {

			//Create All Pooled Objects (Alien Invasion Stuff)

			PE = new Transform[PEPoolSize];
			// Each copy is switched off right after it is cloned, so every slot starts free. Any
			// inactive copy counts as available, and nothing in this class switches a copy off
			// again after handing it out.
			for (j=0;j<PEPoolSize;j++) {
				PE[j]=(Transform)Instantiate(PlasmaExplosion,Vector3.zero,Quaternion.identity);
				PE[j].active=false;
			}

			AB = new Transform[ABPoolSize];
			for (j=0;j<ABPoolSize;j++) {
				AB[j]=(Transform)Instantiate(AlienBullet,Vector3.zero,Quaternion.identity);
				AB[j].active=false;
			}

			AM = new Transform[AMPoolSize];
			for (j=0;j<AMPoolSize;j++) {
				AM[j]=(Transform)Instantiate(AlienMissile,Vector3.zero,Quaternion.identity);
				AM[j].active=false;
			}

			AF = new Transform[AFPoolSize];
			for (j=0;j<AFPoolSize;j++) {
				AF[j]=(Transform)Instantiate(AlienFighter,Vector3.zero,Quaternion.identity);
				AF[j].active=false;
			}

			AC = new Transform[ACPoolSize];
			for (j=0;j<ACPoolSize;j++) {
				AC[j]=(Transform)Instantiate(AlienCruiser,Vector3.zero,Quaternion.identity);
				AC[j].active=false;
			}
		}

		//Create All Pooled Objects (Scene01 Stuff)

		E = new Transform[EnemyPoolSize];
		for (j=0;j<EnemyPoolSize;j++) {
			E[j]=(Transform)Instantiate(Enemy,Vector3.zero,Quaternion.identity);
			E[j].active=false;
		}

		E1 = new Transform[Enemy1PoolSize];
		for (j=0;j<Enemy1PoolSize;j++) {
			E1[j]=(Transform)Instantiate(Enemy1,Vector3.zero,Quaternion.identity);
			E1[j].active=false;
		}

		E2 = new Transform[Enemy2PoolSize];
		for (j=0;j<Enemy2PoolSize;j++) {
			E2[j]=(Transform)Instantiate(Enemy2,Vector3.zero,Quaternion.identity);
			E2[j].active=false;
		}

		F = new Transform[FriendlyPoolSize];
		for (j=0;j<FriendlyPoolSize;j++) {
			F[j]=(Transform)Instantiate(Friendly,Vector3.zero,Quaternion.identity);
			F[j].active=false;
		}

		B = new Transform[BulletPoolSize];
		for (j=0;j<BulletPoolSize;j++) {
			B[j]=(Transform)Instantiate(Bullet,Vector3.zero,Quaternion.identity);
			B[j].active=false;
		}

		B2 = new Transform[Bullet2PoolSize];
		for (j=0;j<Bullet2PoolSize;j++) {
			B2[j]=(Transform)Instantiate(Bullet2,Vector3.zero,Quaternion.identity);
			B2[j].active=false;
		}

		BF = new Transform[BulletFPoolSize];
		for (j=0;j<BulletFPoolSize;j++) {
			BF[j]=(Transform)Instantiate(BulletF,Vector3.zero,Quaternion.identity);
			BF[j].active=false;
		}

		BH = new Transform[BulletHitPoolSize];
		for (j=0;j<BulletHitPoolSize;j++) {
			BH[j]=(Transform)Instantiate(BulletHit,Vector3.zero,Quaternion.identity);
			BH[j].active=false;
		}

		MF = new Transform[MuzzleFlashPoolSize];
		for (j=0;j<MuzzleFlashPoolSize;j++) {
			MF[j]=(Transform)Instantiate(MuzzleFlash,Vector3.zero,Quaternion.identity);
			MF[j].active=false;
		}

		EX = new Transform[ExplosionPoolSize];
		for (j=0;j<ExplosionPoolSize;j++) {
			EX[j]=(Transform)Instantiate(Explosion,Vector3.zero,Quaternion.identity);
			EX[j].active=false;
		}

		FE = new Transform[FlakExplosionPoolSize];
		for (j=0;j<FlakExplosionPoolSize;j++) {
			FE[j]=(Transform)Instantiate(FlakExplosion,Vector3.zero,Quaternion.identity);
			FE[j].active=false;
		}

		//Create All Pooled Objects (Scene02 Stuff)

		R = new Transform[RocketPoolSize];
		// Scene02 pools, like Scene01 pools, are built whatever the Alien Invasion option says.
		for (j=0;j<RocketPoolSize;j++) {
			R[j]=(Transform)Instantiate(Rocket,Vector3.zero,Quaternion.identity);
			R[j].active=false;
		}

		M = new Transform[MissilePoolSize];
		for (j=0;j<MissilePoolSize;j++) {
			M[j]=(Transform)Instantiate(Missile,Vector3.zero,Quaternion.identity);
			M[j].active=false;
		}

		T = new Transform[TorpedoPoolSize];
		for (j=0;j<TorpedoPoolSize;j++) {
			T[j]=(Transform)Instantiate(Torpedo,Vector3.zero,Quaternion.identity);
			T[j].active=false;
		}

		IR = new Transform[IRFlarePoolSize];
		for (j=0;j<IRFlarePoolSize;j++) {
			IR[j]=(Transform)Instantiate(IRFlare,Vector3.zero,Quaternion.identity);
			IR[j].active=false;
		}

		BE = new Transform[BigExplosionPoolSize];
		for (j=0;j<BigExplosionPoolSize;j++) {
			BE[j]=(Transform)Instantiate(BigExplosion,Vector3.zero,Quaternion.identity);
			BE[j].active=false;
		}

		BS = new Transform[BattleshipPoolSize];
		for (j=0;j<BattleshipPoolSize;j++) {
			BS[j]=(Transform)Instantiate(Battleship,Vector3.zero,Quaternion.identity);
			BS[j].active=false;
		}

		PB = new Transform[PatrolBoatPoolSize];
		for (j=0;j<PatrolBoatPoolSize;j++) {
			PB[j]=(Transform)Instantiate(PatrolBoat,Vector3.zero,Quaternion.identity);
			PB[j].active=false;
		}

		S = new Transform[SubmarinePoolSize];
		for (j=0;j<SubmarinePoolSize;j++) {
			S[j]=(Transform)Instantiate(Submarine,Vector3.zero,Quaternion.identity);
			S[j].active=false;
		}

		OE = new Transform[OtherExplosionPoolSize];
		for (j=0;j<OtherExplosionPoolSize;j++) {
			OE[j]=(Transform)Instantiate(OtherExplosion,Vector3.zero,Quaternion.identity);
			OE[j].active=false;
		}

		SP = new Transform[SplashPoolSize];
		for (j=0;j<SplashPoolSize;j++) {
			SP[j]=(Transform)Instantiate(Splash,Vector3.zero,Quaternion.identity);
			SP[j].active=false;
		}

	}

	//Below is all the various functions for enabling pooled objects

	public void GetPlasmaExplosion(Transform spawnPoint){
		// Scans from index 0 and stops at the first inactive copy. Example: with a size of 3 and
		// copies 0 and 1 active, PENum and i both end at 2. With all three active, the loop runs
		// out, i ends at 3 and PENum stays -1. The index i is a class field shared by the first
		// six getters, so after a call it still holds the last position scanned.
		for (i=0, PENum=-1;i < PEPoolSize;i++){
			if(!PE[i].active){PENum=i;break;}
		}

		// The counter is -1 unless this search found a free copy.
		if (PENum >= 0){
			// Indexes with i rather than PENum. The two are equal here because the loop broke at
			// the free copy. The copy is switched on before it is moved.
			PE[i].active=true;
			PE[i].position = spawnPoint.transform.position;
			PE[i].rotation = spawnPoint.transform.rotation;

			// Calls a method named Reset on every script of the copy and its children. Because of
			// DontRequireReceiver, copies with no such method are passed over without an error.
			PE[i].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void GetAlienFighter(Transform spawnPoint){
		// Same first-free search as GetPlasmaExplosion, using the shared field i. Nothing is
		// returned, so a caller can tell whether a fighter was placed only by reading AFNum
		// afterwards.
		for (i=0, AFNum=-1;i < AFPoolSize;i++){
			if(!AF[i].active){AFNum=i;break;}
		}

		if (AFNum >= 0){
			AF[i].active=true;
			AF[i].position = spawnPoint.transform.position;
			AF[i].rotation = spawnPoint.transform.rotation;

			AF[i].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}

	}

	public Transform GetPlasmaBullet(Transform spawnPoint){
		// Same search, but the placed copy is also returned so the caller can act on it directly.
		for (i = 0, ABNum=-1;i < ABPoolSize;i++){
			if(!AB[i].active){ABNum=i;break;}
		}

		if (ABNum >= 0){
			AB[i].active=true;
			AB[i].position = spawnPoint.transform.position;
			AB[i].rotation = spawnPoint.transform.rotation;
			
			AB[i].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
		// Null when every copy is in use.
		return ABNum >= 0 ? AB[i] : null;
	}

	public Transform GetPlasmaMissile(Transform spawnPoint){
		for (i = 0, AMNum=-1;i < AMPoolSize;i++){
			if(!AM[i].active){AMNum=i;break;}
		}

		if (AMNum >= 0){
			AM[i].active=true;
			AM[i].position = spawnPoint.transform.position;
			AM[i].rotation = spawnPoint.transform.rotation;
			
			AM[i].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
		// AM is indexed with i only when AMNum is not -1, because after a failed search i equals
		// AMPoolSize.
		return AMNum >= 0 ? AM[i] : null;
	}

	public void GetAlienCruiser(Transform spawnPoint){
		for (i=0, ACNum=-1;i < ACPoolSize;i++){
			if(!AC[i].active){ACNum=i;break;}
		}
		if (ACNum >= 0){
			AC[i].active=true;
			AC[i].position = spawnPoint.transform.position;
			AC[i].rotation = spawnPoint.transform.rotation;
			
			AC[i].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Last getter that uses the shared field i. The getters after it keep their loop index in a
	/// local j and leave i untouched.
	/// </summary>
	public void GetEnemy(Transform spawnPoint){
		for (i=0, ENum=-1;i < EnemyPoolSize;i++){
			if(!E[i].active){ENum=i;break;}
		}
		if (ENum >= 0){
			E[i].active=true;
			E[i].position = spawnPoint.transform.position;
			E[i].rotation = spawnPoint.transform.rotation;
			
			E[i].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void GetEnemy1(Transform spawnPoint){
		var j = 0;
		// The local j serves as both loop index and chosen slot. After the loop it equals ENum1
		// when a free copy was found.
		for (j=0, ENum1=-1;j < Enemy1PoolSize;j++){
			if(!E1[j].active){ENum1=j;break;}
		}
		if (ENum1 >= 0){
			E1[j].active=true;
			E1[j].position = spawnPoint.transform.position;
			E1[j].rotation = spawnPoint.transform.rotation;
			
			E1[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void GetEnemy2(Transform spawnPoint){
		var j = 0;
		for (j=0, ENum2=-1;j < Enemy2PoolSize;j++){
			if(!E2[j].active){ENum2=j;break;}
		}
		if (ENum2 >= 0){
			E2[j].active=true;
			E2[j].position = spawnPoint.transform.position;
			E2[j].rotation = spawnPoint.transform.rotation;
			
			E2[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void GetFriendly(Transform spawnPoint){
		var j = 0;
		for (j=0, FNum=-1;j < FriendlyPoolSize;j++){
			if(!F[j].active){FNum=j;break;}
		}
		if (FNum >= 0){
			F[j].active=true;
			F[j].position = spawnPoint.transform.position;
			F[j].rotation = spawnPoint.transform.rotation;
			
			F[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Returns the copy it placed, or null when every bullet is in use.
	/// </summary>
	public Transform GetBullet(Transform spawnPoint){
		var j = 0;
		for (j=0, BNum=-1;j < BulletPoolSize;j++){
			if(!B[j].active){BNum=j;break;}
		}
		if (BNum >= 0){
			B[j].active=true;
			B[j].position = spawnPoint.transform.position;
			B[j].rotation = spawnPoint.transform.rotation;
			
			B[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
			// Returned from inside the branch, so j is never used as an index after a failed
			// search, when it would equal BulletPoolSize.
			return B[j];
		}
		else return null;
	}
	
	/// <summary>
	/// Flak bullets come from the BF pool, which Start builds from the BulletF prefab.
	/// </summary>
	public void GetBulletFlak(Transform spawnPoint){
		var j = 0;
		for (j=0, BFNum=-1;j < BulletFPoolSize;j++){
			if(!BF[j].active){BFNum=j;break;}
		}
		if (BFNum >= 0){
			BF[j].active=true;
			BF[j].position = spawnPoint.transform.position;
			BF[j].rotation = spawnPoint.transform.rotation;
			
			BF[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void GetBulletHit(Transform spawnPoint){
		// Any exception thrown during the search, placement or broadcast, for example from a null
		// spawnPoint, is caught and dropped. The caller sees no error and gets no result back.
		try {
			var j = 0;
			for (j=0, BHNum=-1;j < BulletHitPoolSize;j++){
				if(!BH[j].active){BHNum=j;break;}
			}
			if (BHNum >= 0){
				BH[j].active=true;
				BH[j].position = spawnPoint.transform.position;
				BH[j].rotation = spawnPoint.transform.rotation;
				
				BH[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
			}
		} catch(System.Exception){}


	}

	/// <summary>
	/// Wrapped in the same catch-all as GetBulletHit, so failures here are silent as well.
	/// </summary>
	public void GetMuzzleFlash(Transform spawnPoint){
		try {
			var j = 0;
			for (j=0, MFNum=-1;j < MuzzleFlashPoolSize;j++){
				if(!MF[j].active){MFNum=j;break;}
			}
			if (MFNum >= 0){
				MF[j].active=true;
				MF[j].position = spawnPoint.transform.position;
				MF[j].rotation = spawnPoint.transform.rotation;
				
				MF[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
			}
		} catch (System.Exception){}

	}
	
	/// <summary>
	/// Third getter with a catch-all around it. GetFlakExplosion below has none, so its exceptions
	/// reach the caller.
	/// </summary>
	public void GetExplosion(Transform spawnPoint){
		try {
			var j = 0;
			for (j=0, EXNum=-1;j < ExplosionPoolSize;j++){
				if(!EX[j].active){EXNum=j;break;}
			}
			if (EXNum >= 0){
				EX[j].active=true;
				EX[j].position = spawnPoint.transform.position;
				EX[j].rotation = spawnPoint.transform.rotation;
				
				EX[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
			}
		} catch(System.Exception){}

	}

	/// <summary>
	/// Same first-free search over the FE pool; FENum is left at the chosen index, or -1 when every
	/// flak explosion is in use.
	/// </summary>
	public void GetFlakExplosion(Transform spawnPoint){
		var j = 0;
		for (j=0, FENum=-1;j < FlakExplosionPoolSize;j++){
			if(!FE[j].active){FENum=j;break;}
		}
		if (FENum >= 0){
			FE[j].active=true;
			FE[j].position = spawnPoint.transform.position;
			FE[j].rotation = spawnPoint.transform.rotation;
			
			FE[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Returns the rocket it placed so the caller can keep a handle on it, or null when every rocket
	/// is in use.
	/// </summary>
	public Transform GetRocket(Transform spawnPoint){
		var j = 0;
		for (j=0, RNum=-1;j < RocketPoolSize;j++){
			if(!R[j].active){RNum=j;break;}
		}
		if (RNum >= 0){
			// Unlike the other getters, this one broadcasts Reset before moving the copy, so any
			// Reset code that reads the transform still sees the old position and rotation.
			R[j].active=true;
			R[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
			R[j].position = spawnPoint.transform.position;
			R[j].rotation = spawnPoint.transform.rotation;

			// Switching the copy off and on again after the move makes Unity run its OnDisable and
			// OnEnable callbacks once more, now with the new position and rotation in place.
			R[j].active=false;
			R[j].active=true;
		}
		// After a failed search j equals RocketPoolSize, so the null branch is what keeps R from
		// being indexed out of range.
		return RNum >= 0 ? R[j] : null;
	}

	/// <summary>
	/// Returns null when every missile is in use. Callers must check for null.
	/// </summary>
	public Transform GetMissile(Transform spawnPoint){
		var j = 0;
		for (j=0, MNum=-1;j < MissilePoolSize;j++){
			if(!M[j].active){MNum=j;break;}
		}
		if (MNum >= 0){
			M[j].active=true;
			M[j].position = spawnPoint.transform.position;
			M[j].rotation = spawnPoint.transform.rotation;

			M[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
			// The missile is returned only after it is placed and has received Reset, so the
			// caller gets a copy that is ready to use.
			return M[j];
		}
		else return null;
	}

	/// <summary>
	/// Torpedoes are not returned. TNum holds the chosen index, or -1 when all torpedoes are in
	/// use.
	/// </summary>
	public void GetTorpedo(Transform spawnPoint){
		var j = 0;
		for (j=0, TNum=-1;j < TorpedoPoolSize;j++){
			if(!T[j].active){TNum=j;break;}
		}
		if (TNum >= 0){
			T[j].active=true;
			T[j].position = spawnPoint.transform.position;
			T[j].rotation = spawnPoint.transform.rotation;

			T[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void GetIRFlare(Transform spawnPoint){
		var j = 0;
		// Same first-free scan over IR. With IRFlarePoolSize 0 the loop body never runs and the
		// call does nothing.
		for (j=0, IRNum=-1;j < IRFlarePoolSize;j++){
			if(!IR[j].active){IRNum=j;break;}
		}
		if (IRNum >= 0){
			IR[j].active=true;
			IR[j].position = spawnPoint.transform.position;
			IR[j].rotation = spawnPoint.transform.rotation;

			IR[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void GetBigExplosion(Transform spawnPoint){
		var j = 0;
		// BigExplosion copies are handed out the same way. A request made while every copy is
		// active is dropped rather than queued.
		for (j=0, BENum=-1;j < BigExplosionPoolSize;j++){
			if(!BE[j].active){BENum=j;break;}
		}
		if (BENum >= 0){
			BE[j].active=true;
			BE[j].position = spawnPoint.transform.position;
			BE[j].rotation = spawnPoint.transform.rotation;

			BE[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void GetPatrolBoat(Transform spawnPoint){
		var j = 0;
		// Patrol boats, submarines and battleships use the same scan. Each type has its own
		// counter, so filling one pool does not affect the others.
		for (j=0, PBNum=-1;j < PatrolBoatPoolSize;j++){
			if(!PB[j].active){PBNum=j;break;}
		}
		if (PBNum >= 0){
			PB[j].active=true;
			PB[j].position = spawnPoint.transform.position;
			PB[j].rotation = spawnPoint.transform.rotation;

			PB[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void GetSubmarine(Transform spawnPoint){
		var j = 0;
		// SNum ends at the first free submarine index. Example: with SubmarinePoolSize 2 and copy
		// 0 active, SNum is 1.
		for (j=0, SNum=-1;j < SubmarinePoolSize;j++){
			if(!S[j].active){SNum=j;break;}
		}
		if (SNum >= 0){
			S[j].active=true;
			S[j].position = spawnPoint.transform.position;
			S[j].rotation = spawnPoint.transform.rotation;

			S[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void GetBattleship(Transform spawnPoint){
		var j = 0;
		// Battleships come from BS, which Start builds from the Battleship prefab.
		for (j=0, BSNum=-1;j < BattleshipPoolSize;j++){
			if(!BS[j].active){BSNum=j;break;}
		}
		if (BSNum >= 0){
			BS[j].active=true;
			BS[j].position = spawnPoint.transform.position;
			BS[j].rotation = spawnPoint.transform.rotation;

			BS[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void GetOtherExplosion(Transform spawnPoint){
		var j = 0;
		// OENum ends at the first free index in OE, or stays -1 when every copy is active.
		for (j=0, OENum=-1;j < OtherExplosionPoolSize;j++){
			if(!OE[j].active){OENum=j;break;}
		}
		if (OENum >= 0){
			OE[j].active=true;
			OE[j].position = spawnPoint.transform.position;
			OE[j].rotation = spawnPoint.transform.rotation;

			OE[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}

	public void GetSplash(Transform spawnPoint){
		var j = 0;
		// Splash copies keep no link to the spawn point. Only its position and rotation are copied
		// at this moment, so later movement of the spawn point does not move the splash.
		for (j=0, SPNum=-1;j < SplashPoolSize;j++){
			if(!SP[j].active){SPNum=j;break;}
		}
		if (SPNum >= 0){
			SP[j].active=true;
			SP[j].position = spawnPoint.transform.position;
			SP[j].rotation = spawnPoint.transform.rotation;
			
			SP[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Returns null when every copy is in use; callers must check for null.
	/// </summary>
	public Transform GetBullet2(Transform spawnPoint){
		var j = 0;
		for (j=0, B2Num=-1;j < Bullet2PoolSize;j++){
			// Same scan over B2, which Start builds between the Bullet and BulletF pools.
			if(!B2[j].active){B2Num=j;break;}
		}
		if (B2Num >= 0){
			B2[j].active=true;
			B2[j].position = spawnPoint.transform.position;
			B2[j].rotation = spawnPoint.transform.rotation;
			
			// The broadcast happens before the return, so any Reset handlers on the copy have
			// already run when the caller receives it.
			B2[j].BroadcastMessage("Reset",SendMessageOptions.DontRequireReceiver);
			return B2[j];
		}
		else return null;
	}

}
