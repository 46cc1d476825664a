/*
 * On start, finds the LSM-tagged level setup and broadcasts NukeSprite when nuclear torpedoes are
 * on.
 */
using UnityEngine;

[System.Serializable]
public class TorpedoCheck : MonoBehaviour
{

public LevelSetupManager LSM;

public void Start () {
LSM = (LevelSetupManager)GameObject.FindWithTag("LSM").GetComponent("LevelSetupManager");
if(LSM.NuclearTorpedo == true)
gameObject.BroadcastMessage("NukeSprite");
}


public void Update () {

}
}
