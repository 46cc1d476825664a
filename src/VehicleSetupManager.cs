/*
 * Switches on one of three vehicle models and its movement script: plane movement for both jets,
 * helicopter movement for the heli. It then calls TurnOff.
 */
using UnityEngine;

[System.Serializable]
public class VehicleSetupManager : MonoBehaviour
{
public GameObject F16o;
public GameObject Raptoro;
public GameObject Helio;

public MultiplayerPlaneMove PlaneMove;
public MultiplayerHeliMove HeliMove;

public WeaponControl Wc;
public MultiplayerPlayerVehicle MPV;
public MultiplayerDamageManager MPDM;

//Start Function
public void Start () {

}


//Update Function
public void Update () {

}

public void F16(){
Raptoro.gameObject.active = false;
Helio.gameObject.active = false;
F16o.gameObject.active = true;

PlaneMove.enabled = true;
HeliMove.enabled = false;

TurnOff();
}

public void Raptor(){
Raptoro.gameObject.active = true;
Helio.gameObject.active = false;
F16o.gameObject.active = false;

PlaneMove.enabled = true;
HeliMove.enabled = false;

TurnOff();
}

public void Heli(){
Raptoro.gameObject.active = false;
Helio.gameObject.active = true;
F16o.gameObject.active = false;

PlaneMove.enabled = false;
HeliMove.enabled = true;

TurnOff();
}

/// <summary>
/// Enables the weapon, player vehicle and damage scripts once a vehicle is chosen, then disables
/// this component.
/// </summary>
public void TurnOff(){
Wc.enabled = true;
MPV.enabled = true;
MPDM.enabled = true;
enabled = false;
}

}
