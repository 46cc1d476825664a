/*
 * Finds objects tagged EnemyTag and, when Seeker is set, locks onto the nearest one inside a cone
 * in front and within DistanceLock, once a cooldown since the last unlock has passed. Update picks
 * the target and drops it when it leaves the cone or range. OnGUI draws a locked marker on the
 * target, sets TARGETLOCKED and draws lock-on markers on every candidate. Unlock clears the lock
 * and restarts the cooldown. Start hides the HUD, and Update and OnGUI do nothing until ShowHUD is
 * true.
 */
using UnityEngine;

[System.Serializable]
public class TargetingSystem : MonoBehaviour
{
	//Just show the HUD
	public bool ShowHUD;

	public Texture2D TargetLockOnTexture;
	public Texture2D TargetLockedTexture;

	//How far you can lock another player
	public float DistanceLock;
	
	//How long it will take to lock
	public float TimeToLock;
	
	//Where you should aim to lock
	public float AimDirection;
	
	//Is it seeker
	public bool Seeker;

	/// <summary>
	/// Holds the Time.time of the last Unlock. A new target is taken only after TimeToLock more
	/// seconds: unlocking at 10 s with TimeToLock 2 allows a lock after 12 s. Starting at 0 means
	/// the first lock waits until Time.time passes TimeToLock.
	/// </summary>
	public float timetolockcount = 0;
	public float nextFireTime;
	
	//Auto locked player
	public GameObject target;
	public Vector3 torqueTemp;
	
	// Tag of Objects you want to lock on
	public GameObject[] TargetTag;
	/// <summary>
	/// Every tag search in this class uses this tag, so TargetTag and the candidate lists refresh
	/// as tagged objects appear or vanish.
	/// </summary>
	public string EnemyTag;
	
	//Am I locked?
	public bool TARGETLOCKED;

	public GameObject lockedsound;
			
	
	public void Start ()
	{
		ShowHUD = false;
	// All Objects with tag are in the below list  
		TargetTag = GameObject.FindGameObjectsWithTag(EnemyTag); 
	}
	
	public void Update ()
	{
		if (ShowHUD)
		{
		TargetTag = GameObject.FindGameObjectsWithTag(EnemyTag);

		if(Seeker){
		
			for (int i = 0; i < TargetTag.Length; i++){
			TargetTag = GameObject.FindGameObjectsWithTag(EnemyTag);
			if (TargetTag != null){
				
			GameObject[] targets = GameObject.FindGameObjectsWithTag(EnemyTag);

			float smallestDistance = Mathf.Infinity;
				
				for(int j = 0; j < targets.Length; j++){
					if (targets[j]){
						//Get Direction
						Vector3 targetDir = (targets[j].transform.position  - transform.position).normalized;
						
						//Find Dot
						float directionDot = Vector3.Dot(targetDir, transform.forward);
						float distance = (Vector3.Distance(targets[j].transform.position, transform.position));

						
						// Both vectors are unit length, so the dot is the cosine of the angle off
						// forward; AimDirection 0.9 accepts about 26°. smallestDistance keeps the
						// closest match. After the cooldown this runs every frame, so the target
						// can switch to a closer enemy.
						if(directionDot >= AimDirection && distance < DistanceLock && smallestDistance > distance && timetolockcount + TimeToLock < Time.time)
						{
						smallestDistance = distance;
						target = targets[j];
						}
					}
				}
			}
			}
		}
		
		
		//While player is there
		if(target){
		
		// A target is acquired only under DistanceLock but dropped only beyond it, or once it
		// falls outside the AimDirection cone; either way Unlock restarts the cooldown.
		float distance = Vector3.Distance(transform.position, target.transform.position);	
		Vector3 targetDir = (target.transform.position  - transform.position).normalized;
		float directionDot = Vector3.Dot(targetDir, transform.forward);
		
		//if target out of distance or targret not in your direction
		if(distance > DistanceLock || directionDot < AimDirection) Unlock();
			
		}
		 }
	}

	public void DrawTargetLockOn(Transform aimtarget, bool locked){
	if(ShowHUD){
	// Markers are skipped without a current camera, or when the target is more than 60° off the
	// camera's forward (dot 0.5), which also keeps targets behind the camera unmarked.
	if (Camera.current) {
	
	Vector3 targetDir = ( aimtarget.position - Camera.current.camera.gameObject.transform.position).normalized;
	float directionDot = Vector3.Dot(targetDir, Camera.current.camera.gameObject.transform.forward);
	     if (directionDot > 0.5f) {
		   Vector3 screenPos = Camera.current.camera.WorldToScreenPoint(aimtarget.transform.position);
		 	
		 	float distance = Vector3.Distance(transform.position, aimtarget.transform.position);
		 	
		 if(locked){ 
	   	   // GUI y runs downward, so the screen y is flipped and the texture centred. A 64x64
	   	   // texture at screen (400, 300) on a 600-pixel-high screen gives Rect(368, 268, 64, 64).
	   	   if(TargetLockedTexture)
	     	GUI.DrawTexture(new Rect(screenPos.x - TargetLockedTexture.width/2, Screen.height - screenPos.y - TargetLockedTexture.height/2,TargetLockedTexture.width,TargetLockedTexture.height), TargetLockedTexture);
	    } else 
	    if(TargetLockOnTexture)
	   	GUI.DrawTexture(new Rect(screenPos.x - TargetLockOnTexture.width/2, Screen.height - screenPos.y - TargetLockOnTexture.height/2,TargetLockOnTexture.width,TargetLockOnTexture.height), TargetLockOnTexture);
	    
	}
	}
	}
	}
	
	public void PlaySound(){
		// The isPlaying check keeps repeated calls on every GUI event from restarting the lock
		// sound.
		if(!lockedsound.audio.isPlaying)
		lockedsound.audio.Play();
	}
	
	//Targeting HUD
	
	public void OnGUI (){
	if (ShowHUD){
	if(Seeker){
	if(target){
	 DrawTargetLockOn (target.transform,true);
	 TARGETLOCKED = true;
	 StartCoroutine("PlaySound");
	 
	 }
	 
	 
	 		// Lock-on markers use only the cone and range tests, with no cooldown or nearest
	 		// check, so every candidate is marked, including the locked target under its locked
	 		// marker.
	 		for (int i = 0; i < TargetTag.Length; i++){
			TargetTag = GameObject.FindGameObjectsWithTag(EnemyTag);
			if (TargetTag != null){
				
			GameObject[] targets = GameObject.FindGameObjectsWithTag(EnemyTag);
				for(int j = 0; j < targets.Length; j++){
					if (targets[j]){
				
						//Get Direction
						Vector3 targetDir = (targets[j].transform.position  - transform.position).normalized; 
						//Find Dot
						float directionDot = Vector3.Dot(targetDir, transform.forward);
						
						if(directionDot >= AimDirection)
						{
						
						float distance = (Vector3.Distance(targets[j].transform.position, transform.position));
						if(DistanceLock > distance)
						DrawTargetLockOn(targets[j].transform,false);
						}
					}
				}
			}
			}
	}
	}
	}
	
	// Unlock Function
	
	public void Unlock(){
	// Stamping the time here starts the TimeToLock wait that Update checks before locking again.
	timetolockcount = Time.time;
	target = null;
	 TARGETLOCKED = false;
	}
}
