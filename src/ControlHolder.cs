using System;
using UnityEngine;

/// <summary>
/// Holds, on the main camera, the scene objects that the player's scripts look up: the reload
/// markers for portrait and landscape and the targeting system.
/// </summary>
[Serializable]
public class ControlHolder : MonoBehaviour
{
	public GameObject ReloadingGroupP;
	public GameObject ReloadingGroupL;
	public TargetingSystem T;
}
