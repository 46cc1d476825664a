/*
 * Shows a warning screen for a tracked missile. Each physics step hides it once the missile object
 * is gone or inactive, or when neither a PlayerHeli nor a PlayerJet tagged object exists.
 */
using UnityEngine;

[System.Serializable]
public class WarningScreen : MonoBehaviour
{
public bool warning;
public GameObject wscreen;

public GameObject m;
public HomingMissile hm;
public Transform mt;

public void Start () {
}

public void FixedUpdate(){
if(m==null ||!m.gameObject.active || 
(GameObject.FindWithTag("PlayerHeli")==null && 
GameObject.FindWithTag("PlayerJet")==null))
WarningOff();
}

public void WarningOn(GameObject missile){
// The first missile is kept until the warning clears, so calls made while it shows are ignored.
if(!warning){
warning = true;
m = missile;
hm = (HomingMissile)m.GetComponent("HomingMissile");
wscreen.active = true;
}
}

public void WarningOff(){
if(warning){
warning = false;
wscreen.active = false;
}
}
}
