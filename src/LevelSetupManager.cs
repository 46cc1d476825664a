using System;
using UnityEngine;

/// <summary>
/// Carries the menu's choices into the level. It sits under the persistent root (tag LSM), which
/// survives level loads together with its siblings.
/// </summary>
[Serializable]
public class LevelSetupManager : MonoBehaviour
{
	// Bought editions: only a purchase sets these.
	public bool AlienInvasion;
	public bool NuclearTorpedo;

	public bool AlienInvasionOption;
	public bool Missions;
	public bool Survival;
	public bool Multiplayer;
	public bool Sound = true;
	public bool Gyro;

	public int levelToLoad;
	public int difficulty = 1;
	public int Vehicle = 1;
	public int CamoTex = 1;

	public int ScoreForBronze;
	public int ScoreForSilver;
	public int ScoreForGold;

	public GameObject NukePrefab;
	public string PlayerFirstName = "Player";

	public virtual void Awake()
	{
		DontDestroyOnLoad(transform.root.gameObject);
	}

	/// <summary>
	/// Medal limits grow with the level: level 3 gives 300, 600 and 900. Survival (level 0)
	/// counts as level 10 times the difficulty.
	/// </summary>
	public virtual void UpdateScoreLimits()
	{
		int L = levelToLoad == 0 ? 10 * difficulty : levelToLoad;
		ScoreForBronze = 100 * L;
		ScoreForSilver = 200 * L;
		ScoreForGold = 300 * L;
	}

	public virtual void OnLevelWasLoaded(int level)
	{
		UpdateScoreLimits();
	}
}
