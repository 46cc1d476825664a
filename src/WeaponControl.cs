/*
 * Shows a reloading indicator while a reload timer runs down. Start takes the portrait and
 * landscape groups from the main camera's ControlHolder, waits 0.1 s, and adopts and hides
 * whichever is active. Update counts the timer down in seconds and shows the group only while
 * reloading.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WeaponControl : MonoBehaviour
{

	public bool Reloading;
	public float ReloadingTimer;
	public GameObject ReloadingGroup;
	
	public GameObject ReloadingGroupP;
	public GameObject ReloadingGroupL;
	
	public ControlHolder C;

public IEnumerator Start () {
 
C = (ControlHolder)GameObject.FindWithTag("MainCamera").GetComponent("ControlHolder");
ReloadingGroupP = C.ReloadingGroupP;
ReloadingGroupL = C.ReloadingGroupL;

//Wait for Player
yield return new WaitForSeconds(0.1f);

if(ReloadingGroupP.active == true)
{

ReloadingGroup = ReloadingGroupP;
ReloadingGroup.active = false;       
}

if(ReloadingGroupL.active == true)
{
ReloadingGroup = ReloadingGroupL;
ReloadingGroup.active = false;
}
      
}

/// <summary>
/// Time is added only when no reload is running, so calls during a reload don't lengthen it. Two
/// calls in one frame before Update both add.
/// </summary>
public void Reload (float t){
if (!Reloading)
ReloadingTimer = ReloadingTimer + t;
}

public void RefindReloadGroup(){
C = (ControlHolder)GameObject.FindWithTag("MainCamera").GetComponent("ControlHolder");
ReloadingGroupL = C.ReloadingGroupL;
ReloadingGroupP = C.ReloadingGroupP;

// Swaps to the other orientation's group after the groups are fetched again.
if(ReloadingGroup == ReloadingGroupP)
ReloadingGroup = ReloadingGroupL;
else
ReloadingGroup = ReloadingGroupP;
}

//On Update
public void Update () {

if(ReloadingTimer > 0){
Reloading = true;
ReloadingTimer = ReloadingTimer - 1*Time.deltaTime;
}
else
ReloadingTimer = 0;

// The else branch pins the timer to exactly 0, which this equality test needs. A timer that drops
// to, say, -0.01 is reset on the next frame and then clears Reloading.
if(ReloadingTimer == 0)
Reloading = false;
 
 if(ReloadingGroup == null){
 
if(ReloadingGroupP.active == true)
ReloadingGroup = ReloadingGroupP;

if(ReloadingGroupL.active == true)
ReloadingGroup = ReloadingGroupL;

} 
       
 // Any exception here, such as when no group has been found yet, is swallowed so Update carries
 // on.
 try{      
 if(Reloading == true)
ReloadingGroup.active = true;
else
ReloadingGroup.active = false;
}catch(System.Exception){
}
}
}
