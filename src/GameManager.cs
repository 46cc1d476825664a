/*
 * Runs one level. Start finds the spawn, level-setup, timer, camera and GP-tagged components by
 * tag, then applies the chosen camo texture and vehicle. It then fills the SpawnManager's queued
 * unit counts for mission or survival mode from the level setup's level number and difficulty.
 * Score and kills live in currentScore and currentKills, which UpdateScore, UpdateKills,
 * CheckLevelComplete and GameOver share. A win runs LevelComplete, which applies the mission time
 * penalty and passes score and kills to the GP component. DisplayVictoryScreen then sends medals,
 * draws the digit counters and sets Time.timeScale to 0.
 */
using System;
using System.Collections;
using UnityEngine;


[System.Serializable]
public class GameManager : MonoBehaviour {

	public bool InGame;
	
	public Material PlayerVehicleMaterial;
	/// <summary>
	/// Selects the camo texture: 1 through 7 map to CamoTex1 to CamoTex7, and any other value
	/// leaves the material's texture unchanged.
	/// </summary>
	public int CamoTex;
	public Texture2D CamoTex1;
	public Texture2D CamoTex2;
	public Texture2D CamoTex3;
	public Texture2D CamoTex4;
	public Texture2D CamoTex5;
	public Texture2D CamoTex6;
	public Texture2D CamoTex7;
	
	public int currentLevel;
	
	public int currentScore;
	public int currentKills;
	
	/// <summary>
	/// Component of type ch on the object tagged GP, looked up in Start and again in LevelComplete.
	/// </summary>
	public ch GPP;
	
	
	public ScoreGUI SG;
	
	/// <summary>
	/// UpdateScoreLimits copies these thresholds from the level setup. AwardMedal's tiers only stay
	/// exclusive while bronze &lt;= silver &lt;= gold.
	/// </summary>
	public int ScoreForBronze;
	public int ScoreForSilver;
	public int ScoreForGold;
	
	public GlobalTimer Timer;
	public int TimerLimit;
	
	public GameObject VictoryScreen;
	public GameObject DeathScreen;
	
	public SpawnManager SM;
	
	public GameObject MedalLabel;
	
	public bool audioOff;
	public bool gyro;
	public Accelero accelero;
	
	public GameObject Dpad;
	
	public LevelSetupManager LSM;
	
	public bool Survival;
	public int difficulty;
	
	
	/// <summary>
	/// Base time allowance; CheckTimerPenalty subtracts the level number from it to get TimerLimit.
	/// </summary>
	public float TimerLimitMax;
	
	/// <summary>
	/// Score digit slots: ScoreNumber1 is the leftmost digit and ScoreNumber6 the ones digit,
	/// filled from the right.
	/// </summary>
	public GameObject ScoreNumber1;
	
	public GameObject ScoreNumber2;
	
	public GameObject ScoreNumber3;
	
	public GameObject ScoreNumber4;
	
	public GameObject ScoreNumber5;
	
	public GameObject ScoreNumber6;
	
	/// <summary>
	/// Kills digit slots, laid out the same way as the score slots.
	/// </summary>
	public GameObject KillsNumber1;
	
	public GameObject KillsNumber2;
	
	public GameObject KillsNumber3;
	
	public GameObject KillsNumber4;
	
	public GameObject KillsNumber5;
	
	public GameObject KillsNumber6;
	
	public GameObject HeliGroup;
	public GameObject PlaneGroup;
	public GameObject F16Plane;
	public GameObject RaptorPlane;
	
	public CameraSmoothFollow CSF;
	
	/// <summary>
	/// Each flag is tested on its own, so more than one mode would start if several were set. Audio
	/// and Gyro are toggles. With audioOff and gyro at their default false, Audio pauses sound when
	/// Sound is off, and Gyro turns tilt control on when Gyro is on.
	/// </summary>
	public virtual void SetupGame () {
		if (LSM.Survival == true) {
			// Set before the survival setup so that CheckLevelComplete, LevelComplete and GameOver
			// take their survival paths.
			Survival = true ;
			StartSurvivalMode () ;
		}
		if (LSM.Missions == true) StartMissionsMode () ;
		if (LSM.Multiplayer == true) StartMultiplayerMode () ;
		if (!LSM.Sound) Audio () ;
		if (LSM.Gyro == true) Gyro () ;
	}
	
	/// <summary>
	/// The allowance is TimerLimitMax truncated to int, minus the level number. Going over it costs
	/// 1500 below level 30 and 8000 from level 30 on. Example: TimerLimitMax 120 at level 40 gives
	/// a limit of 80, so a timer of 95 takes 8000 off. The score can go negative.
	/// </summary>
	public virtual void CheckTimerPenalty () {
		TimerLimit = (int)(TimerLimitMax);
		TimerLimit = TimerLimit - LSM.levelToLoad;
		if (Timer.timer > TimerLimit) {
			if (LSM.levelToLoad < 30) {
				currentScore -= 1500;
			} else {
				currentScore -= 8000;
			}
		}
	}
	
	/// <summary>
	/// Adds to the queued counts once per pass, with one pass per level number, so level 0 queues
	/// nothing. Range(0, 100) returns 0 to 99, so &gt; 75 passes 24 times in 100, &gt; 50 49 times,
	/// &gt; 40 59 times and &gt; 30 69 times. Alien bands are &lt;5, 5-9, 10-29 and 30+. Sea bands
	/// are &lt;5, 5-9, 10-29, 30-59 and 60-99, so sea level 100 or above queues nothing here.
	/// </summary>
	public virtual void MissionMode () {
		if (LSM.AlienInvasionOption == true) {
			if (LSM.levelToLoad < 5) {
				for (int I = 0; I < LSM.levelToLoad; I++) {
					// Adds a fighter whenever either alien count is still zero, so with empty
					// counts the first pass always queues a fighter.
					if (SM.AlienCruiserToSpawn == 0 || SM.AlienFighterToSpawn == 0) SM.AlienFighterToSpawn = SM.AlienFighterToSpawn + 1 ;
					if (UnityEngine.Random.Range (0, 100) > 75) SM.AlienCruiserToSpawn = SM.AlienCruiserToSpawn + 1 ;
				}
			}
			if (LSM.levelToLoad < 10 && LSM.levelToLoad >= 5) {
				for (int I = 0; I < LSM.levelToLoad; I++) {
					if (SM.AlienCruiserToSpawn == 0 || SM.AlienFighterToSpawn == 0) SM.AlienFighterToSpawn = SM.AlienFighterToSpawn + 1 ;
					if (UnityEngine.Random.Range (0, 100) > 50) SM.AlienCruiserToSpawn = SM.AlienCruiserToSpawn + 1 ;
				}
			}
			if (LSM.levelToLoad >= 10 && LSM.levelToLoad < 30) {
				for (int I = 0; I < LSM.levelToLoad; I++) {
					if (SM.AlienCruiserToSpawn == 0 || SM.AlienFighterToSpawn == 0) SM.AlienFighterToSpawn = SM.AlienFighterToSpawn + 1 ;
					if (UnityEngine.Random.Range (0, 100) > 40) {
						SM.AlienCruiserToSpawn = SM.AlienCruiserToSpawn + 1 ;
					} else {
						SM.AlienFighterToSpawn = SM.AlienFighterToSpawn + 1 ;
					}
				}
			}
			if (LSM.levelToLoad >= 30) {
				for (int I = 0; I < LSM.levelToLoad; I++) {
					if (SM.AlienCruiserToSpawn == 0 || SM.AlienFighterToSpawn == 0) SM.AlienFighterToSpawn = SM.AlienFighterToSpawn + 1 ;
					if (UnityEngine.Random.Range (0, 100) > 30) {
						SM.AlienCruiserToSpawn = SM.AlienCruiserToSpawn + 1 ;
						SM.AlienFighterToSpawn = SM.AlienFighterToSpawn + 1 ;
					} else {
						// Each pass here adds two units: a cruiser and a fighter, or two fighters.
						SM.AlienFighterToSpawn = SM.AlienFighterToSpawn + 2 ;
					}
				}
			}
		} else {
			if (LSM.levelToLoad < 5) {
				for (int I = 0; I < LSM.levelToLoad; I++) {
					// Adds a patrol boat while any of the three ship counts is zero; the level-1
					// roll is independent of it.
					if (SM.BattleshipToSpawn == 0 || SM.PatrolBoatToSpawn == 0 || SM.SubmarineToSpawn == 0) SM.PatrolBoatToSpawn = SM.PatrolBoatToSpawn + 1 ;
					if (UnityEngine.Random.Range (0, 100) > 30) SM.EnemyLevel1ToSpawn = SM.EnemyLevel1ToSpawn + 1 ;
				}
			}
			if (LSM.levelToLoad < 10 && LSM.levelToLoad >= 5) {
				for (int I = 0; I < LSM.levelToLoad; I++) {
					if (SM.BattleshipToSpawn == 0 || SM.PatrolBoatToSpawn == 0 || SM.SubmarineToSpawn == 0) {
						SM.PatrolBoatToSpawn = SM.PatrolBoatToSpawn + 1 ;
					} else if (UnityEngine.Random.Range (0, 100) > 30) {
						SM.EnemyLevel1ToSpawn = SM.EnemyLevel1ToSpawn + 1 ;
					} else {
						SM.PatrolBoatToSpawn = SM.PatrolBoatToSpawn + 1 ;
					}
				}
			}
			if (LSM.levelToLoad >= 10 && LSM.levelToLoad < 30) {
				for (int I = 0; I < LSM.levelToLoad; I++) {
					// Unlike the lower bands, this test is > 0. Once any ship count is positive,
					// every later pass adds a submarine, so the random branches run only while all
					// three are zero. Example: all counts zero, the rolls are 20 and then 10, so a
					// submarine is added and every remaining pass adds another.
					if (SM.BattleshipToSpawn > 0 || SM.PatrolBoatToSpawn > 0 || SM.SubmarineToSpawn > 0) {
						SM.SubmarineToSpawn = SM.SubmarineToSpawn + 1 ;
					} else if (UnityEngine.Random.Range (0, 100) > 30) {
						SM.EnemyLevel1ToSpawn = SM.EnemyLevel1ToSpawn + 1 ;
					} else if (UnityEngine.Random.Range (0, 100) > 50) {
						SM.PatrolBoatToSpawn = SM.PatrolBoatToSpawn + 1 ;
					} else {
						SM.SubmarineToSpawn = SM.SubmarineToSpawn + 1 ;
					}
				}
			}
			if (LSM.levelToLoad >= 30 && LSM.levelToLoad < 60) {
				for (int I = 0; I < LSM.levelToLoad; I++) {
					if (SM.BattleshipToSpawn > 0 || SM.PatrolBoatToSpawn > 0 || SM.SubmarineToSpawn > 0) {
						SM.BattleshipToSpawn = SM.BattleshipToSpawn + 1 ;
					} else if (UnityEngine.Random.Range (0, 100) > 30) {
						// Two level-2 enemies per pass.
						SM.EnemyLevel2ToSpawn = SM.EnemyLevel2ToSpawn + 1 ;
						SM.EnemyLevel2ToSpawn = SM.EnemyLevel2ToSpawn + 1 ;
					} else if (UnityEngine.Random.Range (0, 100) > 50) {
						SM.PatrolBoatToSpawn = SM.PatrolBoatToSpawn + 1 ;
					} else {
						SM.SubmarineToSpawn = SM.SubmarineToSpawn + 1 ;
					}
				}
			}
			if (LSM.levelToLoad >= 60 && LSM.levelToLoad < 100) {
				for (int I = 0; I < LSM.levelToLoad; I++) {
					if (SM.BattleshipToSpawn > 0 || SM.PatrolBoatToSpawn > 0 || SM.SubmarineToSpawn > 0) {
						SM.BattleshipToSpawn = SM.BattleshipToSpawn + 1 ;
					} else if (UnityEngine.Random.Range (0, 100) > 30) {
						// Two level-3 enemies per pass. The later fresh rolls split the remaining
						// passes between battleship, submarine and patrol boat.
						SM.EnemyLevel3ToSpawn = SM.EnemyLevel3ToSpawn + 1 ;
						SM.EnemyLevel3ToSpawn = SM.EnemyLevel3ToSpawn + 1 ;
					} else if (UnityEngine.Random.Range (0, 100) > 45) {
						SM.BattleshipToSpawn = SM.BattleshipToSpawn + 1 ;
					} else if (UnityEngine.Random.Range (0, 100) > 50) {
						SM.SubmarineToSpawn = SM.SubmarineToSpawn + 1 ;
					} else {
						SM.PatrolBoatToSpawn = SM.PatrolBoatToSpawn + 1 ;
					}
				}
			}
		}
		// Missions always use timeSpawn 5. Spawning is enabled only after every count is set, and
		// the medal thresholds are refreshed last.
		SM.timeSpawn = 5;
		SM.Enabled = true ;
		UpdateScoreLimits () ;
	}
	
	public virtual void UpdateScoreLimits () {
		ScoreForBronze = LSM.ScoreForBronze;
		ScoreForSilver = LSM.ScoreForSilver;
		ScoreForGold = LSM.ScoreForGold;
	}
	
	/// <summary>
	/// Assigns the counts rather than adding to them. Every configuration queues 300 units in
	/// total, for example difficulty 2 alien is 275 fighters plus 25 cruisers, which matches the
	/// 300-kill survival win. A difficulty outside 1-3 sets no counts but still enables spawning.
	/// </summary>
	public virtual void SurvivalMode () {
		if (LSM.AlienInvasionOption == true) {
			if (LSM.difficulty == 1) {
				SM.AlienFighterToSpawn = 300 ;
				SM.timeSpawn = 35 ;
			}
			if (LSM.difficulty == 2) {
				SM.AlienFighterToSpawn = 275 ;
				SM.AlienCruiserToSpawn = 25 ;
				SM.timeSpawn = 25 ;
			}
			if (LSM.difficulty == 3) {
				SM.AlienFighterToSpawn = 250 ;
				SM.AlienCruiserToSpawn = 50 ;
				SM.timeSpawn = 20 ;
			}
		} else {
			if (LSM.difficulty == 1) {
				SM.EnemyLevel1ToSpawn = 50 ;
				SM.EnemyLevel2ToSpawn = 250 ;
				SM.timeSpawn = 35 ;
			}
			if (LSM.difficulty == 2) {
				SM.EnemyLevel2ToSpawn = 50 ;
				SM.EnemyLevel3ToSpawn = 250 ;
				SM.timeSpawn = 20 ;
			}
			if (LSM.difficulty == 3) {
				SM.EnemyLevel3ToSpawn = 300 ;
				SM.timeSpawn = 10 ;
			}
		}
		SM.Enabled = true ;
		UpdateScoreLimits () ;
	}
	
	public virtual void StartSurvivalMode () {
		SurvivalMode () ;
	}
	
	public virtual void StartMissionsMode () {
		StartCoroutine("MissionMode");
	}
	
	public virtual void StartMultiplayerMode () {
	}
	
	/// <summary>
	/// Flips the local gyro flag and enables or disables the accelerometer component to match. It
	/// writes the state back to the level setup and pushes it to whichever player heli or jet
	/// exists. Each tag lookup is null-checked, so a missing vehicle is skipped.
	/// </summary>
	public virtual void Gyro () {
		if (!gyro) {
			gyro = true ;
			accelero.enabled = true ;
			LSM.Gyro = true ;
			if ((UnityEngine.Object)(GameObject.FindWithTag("PlayerHeli"))) {
				HeliMove HM = (HeliMove)((GameObject.FindWithTag("PlayerHeli")).GetComponent(typeof(HeliMove)));
				HM.Gyro = true ;
			}
			if ((UnityEngine.Object)(GameObject.FindWithTag("PlayerJet"))) {
				moveairplane MAP = (moveairplane)((GameObject.FindWithTag("PlayerJet")).GetComponent(typeof(moveairplane)));
				MAP.Gyro = true ;
			}
		} else {
			gyro = false ;
			accelero.enabled = false ;
			LSM.Gyro = false ;
			if ((UnityEngine.Object)(GameObject.FindWithTag("PlayerHeli"))) {
				HeliMove HM = (HeliMove)((GameObject.FindWithTag("PlayerHeli")).GetComponent(typeof(HeliMove)));
				HM.Gyro = false ;
			}
			if ((UnityEngine.Object)(GameObject.FindWithTag("PlayerJet"))) {
				moveairplane MAP = (moveairplane)((GameObject.FindWithTag("PlayerJet")).GetComponent(typeof(moveairplane)));
				MAP.Gyro = false ;
			}
		}
	}
	
	/// <summary>
	/// AudioListener.pause stops or resumes all audio at once. The level setup's Sound flag is kept
	/// as the inverse of audioOff.
	/// </summary>
	public virtual void Audio () {
		if (audioOff == true) {
			audioOff = false ;
			AudioListener.pause = false ;
			LSM.Sound = true ;
		} else {
			audioOff = true ;
			AudioListener.pause = true ;
			LSM.Sound = false ;
		}
	}
	
	public virtual void CheckLevelComplete () {
		// A mission is won only when kills reach the spawned total, the death screen is not up,
		// and no ship, level-1..3 enemy or alien is still queued.
		if (!Survival && currentKills >= SM.TotalUnitsSpawned && !DeathScreen.gameObject.active && SM.BattleshipToSpawn == 0 && SM.SubmarineToSpawn == 0 && SM.PatrolBoatToSpawn == 0 && SM.EnemyLevel1ToSpawn == 0 && SM.EnemyLevel2ToSpawn == 0 && SM.EnemyLevel3ToSpawn == 0 && SM.AlienFighterToSpawn == 0 && SM.AlienCruiserToSpawn == 0) {
			LevelComplete () ;
			DisplayVictoryScreen () ;
		}
		// Survival counts as won at exactly 300 kills, the total every survival setup queues.
		if (Survival && currentKills == 300) {
			LevelComplete () ;
			DisplayVictoryScreen () ;
		}
	}
	
	/// <summary>
	/// Right-aligns each number in six digit slots. All slots are reactivated, digits go from the
	/// last character into slot 6 moving left, and unused leading slots are hidden. Example: score
	/// 4521 sends ChangeSpriteD1 to slot 6, D2 to slot 5, D5 to slot 4 and D4 to slot 3, and hides
	/// slots 1 and 2. Seven or more characters leave all six slots active and send nothing.
	/// </summary>
	public virtual void ShowScoreAndKills () {
		int score = 0;
		int kills = 0;
		// Any exception ends the update silently, so slots already changed keep their new state.
		try {
			score = currentScore;
			kills = currentKills;
			string score_txt = null;
			string kills_txt = null;
			kills_txt = kills.ToString();
			score_txt = score.ToString();
			ScoreNumber6.active = true ;
			ScoreNumber5.active = true ;
			ScoreNumber4.active = true ;
			ScoreNumber3.active = true ;
			ScoreNumber2.active = true ;
			ScoreNumber1.active = true ;
			if (score_txt.Length == 1) {
				// Appending the char builds the same message name as the ToString calls below.
				ScoreNumber6.BroadcastMessage("ChangeSpriteD" + score_txt[0]);
				ScoreNumber5.active = false ;
				ScoreNumber4.active = false ;
				ScoreNumber3.active = false ;
				ScoreNumber2.active = false ;
				ScoreNumber1.active = false ;
			}
			if (score_txt.Length == 2) {
				ScoreNumber6.BroadcastMessage("ChangeSpriteD" + score_txt[1].ToString());
				ScoreNumber5.BroadcastMessage("ChangeSpriteD" + score_txt[0].ToString());
				ScoreNumber4.active = false ;
				ScoreNumber3.active = false ;
				ScoreNumber2.active = false ;
				ScoreNumber1.active = false ;
			}
			if (score_txt.Length == 3) {
				ScoreNumber6.BroadcastMessage("ChangeSpriteD" + score_txt[2].ToString());
				ScoreNumber5.BroadcastMessage("ChangeSpriteD" + score_txt[1].ToString());
				ScoreNumber4.BroadcastMessage("ChangeSpriteD" + score_txt[0].ToString());
				ScoreNumber3.active = false ;
				ScoreNumber2.active = false ;
				ScoreNumber1.active = false ;
			}
			if (score_txt.Length == 4) {
				ScoreNumber6.BroadcastMessage("ChangeSpriteD" + score_txt[3].ToString());
				ScoreNumber5.BroadcastMessage("ChangeSpriteD" + score_txt[2].ToString());
				ScoreNumber4.BroadcastMessage("ChangeSpriteD" + score_txt[1].ToString());
				ScoreNumber3.BroadcastMessage("ChangeSpriteD" + score_txt[0].ToString());
				ScoreNumber2.active = false ;
				ScoreNumber1.active = false ;
			}
			if (score_txt.Length == 5) {
				ScoreNumber6.BroadcastMessage("ChangeSpriteD" + score_txt[4].ToString());
				ScoreNumber5.BroadcastMessage("ChangeSpriteD" + score_txt[3].ToString());
				ScoreNumber4.BroadcastMessage("ChangeSpriteD" + score_txt[2].ToString());
				ScoreNumber3.BroadcastMessage("ChangeSpriteD" + score_txt[1].ToString());
				ScoreNumber2.BroadcastMessage("ChangeSpriteD" + score_txt[0].ToString());
				ScoreNumber1.active = false ;
			}
			if (score_txt.Length == 6) {
				ScoreNumber1.BroadcastMessage("ChangeSpriteD" + score_txt[0].ToString());
				ScoreNumber2.BroadcastMessage("ChangeSpriteD" + score_txt[1].ToString());
				ScoreNumber3.BroadcastMessage("ChangeSpriteD" + score_txt[2].ToString());
				ScoreNumber4.BroadcastMessage("ChangeSpriteD" + score_txt[3].ToString());
				ScoreNumber5.BroadcastMessage("ChangeSpriteD" + score_txt[4].ToString());
				ScoreNumber6.BroadcastMessage("ChangeSpriteD" + score_txt[5].ToString());
			}
			KillsNumber6.active = true ;
			KillsNumber5.active = true ;
			KillsNumber4.active = true ;
			KillsNumber3.active = true ;
			KillsNumber2.active = true ;
			KillsNumber1.active = true ;
			if (kills_txt.Length == 1) {
				KillsNumber6.BroadcastMessage("ChangeSpriteD" + kills_txt[0]);
				KillsNumber5.active = false ;
				KillsNumber4.active = false ;
				KillsNumber3.active = false ;
				KillsNumber2.active = false ;
				KillsNumber1.active = false ;
			}
			if (kills_txt.Length == 2) {
				KillsNumber6.BroadcastMessage("ChangeSpriteD" + kills_txt[1].ToString());
				KillsNumber5.BroadcastMessage("ChangeSpriteD" + kills_txt[0].ToString());
				KillsNumber4.active = false ;
				KillsNumber3.active = false ;
				KillsNumber2.active = false ;
				KillsNumber1.active = false ;
			}
			if (kills_txt.Length == 3) {
				KillsNumber6.BroadcastMessage("ChangeSpriteD" + kills_txt[2].ToString());
				KillsNumber5.BroadcastMessage("ChangeSpriteD" + kills_txt[1].ToString());
				KillsNumber4.BroadcastMessage("ChangeSpriteD" + kills_txt[0].ToString());
				KillsNumber3.active = false ;
				KillsNumber2.active = false ;
				KillsNumber1.active = false ;
			}
			if (kills_txt.Length == 4) {
				KillsNumber6.BroadcastMessage("ChangeSpriteD" + kills_txt[3].ToString());
				KillsNumber5.BroadcastMessage("ChangeSpriteD" + kills_txt[2].ToString());
				KillsNumber4.BroadcastMessage("ChangeSpriteD" + kills_txt[1].ToString());
				KillsNumber3.BroadcastMessage("ChangeSpriteD" + kills_txt[0].ToString());
				KillsNumber2.active = false ;
				KillsNumber1.active = false ;
			}
			if (kills_txt.Length == 5) {
				KillsNumber6.BroadcastMessage("ChangeSpriteD" + kills_txt[4].ToString());
				KillsNumber5.BroadcastMessage("ChangeSpriteD" + kills_txt[3].ToString());
				KillsNumber4.BroadcastMessage("ChangeSpriteD" + kills_txt[2].ToString());
				KillsNumber3.BroadcastMessage("ChangeSpriteD" + kills_txt[1].ToString());
				KillsNumber2.BroadcastMessage("ChangeSpriteD" + kills_txt[0].ToString());
				KillsNumber1.active = false ;
			}
			if (kills_txt.Length == 6) {
				KillsNumber1.BroadcastMessage("ChangeSpriteD" + kills_txt[0].ToString());
				KillsNumber2.BroadcastMessage("ChangeSpriteD" + kills_txt[1].ToString());
				KillsNumber3.BroadcastMessage("ChangeSpriteD" + kills_txt[2].ToString());
				KillsNumber4.BroadcastMessage("ChangeSpriteD" + kills_txt[3].ToString());
				KillsNumber5.BroadcastMessage("ChangeSpriteD" + kills_txt[4].ToString());
				KillsNumber6.BroadcastMessage("ChangeSpriteD" + kills_txt[5].ToString());
			}
		} catch (Exception) {
			
		}
	}
	
	/// <summary>
	/// Starts the score display with the total score, shows the victory screen, sends medals and
	/// draws the counters. It sets timeScale to 0 last, so gameplay stops only after all of that.
	/// </summary>
	public virtual void DisplayVictoryScreen () {
		StartCoroutine(SG.DisplayScore(currentScore));
		VictoryScreen.gameObject.active = true ;
		AwardMedal () ;
		ShowScoreAndKills () ;
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// SetupSprite goes first, then the score medals, which use half-open tiers. With thresholds
	/// 1000, 2000 and 3000, a score of 2500 gets only AwardSilver and 3000 gets only AwardGold.
	/// DontRequireReceiver stops Unity from logging an error when no child handles a message.
	/// </summary>
	public virtual void AwardMedal () {
		MedalLabel.gameObject.BroadcastMessage("SetupSprite", SendMessageOptions.DontRequireReceiver);
		if (currentScore >= ScoreForBronze && currentScore < ScoreForSilver) MedalLabel.gameObject.BroadcastMessage("AwardBronze", SendMessageOptions.DontRequireReceiver);
		if (currentScore >= ScoreForSilver && currentScore < ScoreForGold) MedalLabel.gameObject.BroadcastMessage("AwardSilver", SendMessageOptions.DontRequireReceiver);
		if (currentScore >= ScoreForGold) MedalLabel.gameObject.BroadcastMessage("AwardGold", SendMessageOptions.DontRequireReceiver);
		// Kill awards stack with the score medal: 250 kills sends both AwardSpecial1 and
		// AwardSpecial2.
		if (currentKills > 100) MedalLabel.gameObject.BroadcastMessage("AwardSpecial1", SendMessageOptions.DontRequireReceiver);
		if (currentKills > 200) MedalLabel.gameObject.BroadcastMessage("AwardSpecial2", SendMessageOptions.DontRequireReceiver);
		if (currentScore < 0) MedalLabel.gameObject.BroadcastMessage("AwardLose", SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void UpdateKills (int amount) {
		currentKills += amount ;
	}
	
	/// <summary>
	/// In survival, a score strictly above the bronze threshold turns death into a win, and the
	/// coroutine ends before the death screen. Otherwise the death screen shows and play pauses
	/// afterwards.
	/// </summary>
	public virtual IEnumerator GameOver () {
		if (Survival && currentScore > ScoreForBronze) {
			LevelComplete () ;
			DisplayVictoryScreen () ;
			yield break;
		}
		DeathScreen.gameObject.active = true ;
		// WaitForSeconds counts scaled time, so the death screen is up for one second of play
		// before the freeze.
		yield return new WaitForSeconds(1);
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Vehicle 0 and 1 both pick the F16, 2 the Raptor and 3 the helicopter group. Any other value
	/// leaves the groups as they were.
	/// </summary>
	public virtual void SetupVehicle () {
		if (LSM.Vehicle == 0 || LSM.Vehicle == 1) {
			HeliGroup.active = false ;
			PlaneGroup.active = true ;
			F16Plane.active = true ;
			RaptorPlane.active = false ;
		}
		if (LSM.Vehicle == 2) {
			HeliGroup.active = false ;
			PlaneGroup.active = true ;
			F16Plane.active = false ;
			RaptorPlane.active = true ;
		}
		if (LSM.Vehicle == 3) {
			HeliGroup.active = true ;
			PlaneGroup.active = false ;
			F16Plane.active = false ;
			RaptorPlane.active = false ;
		}
		// Runs after the groups are switched because FindWithTag finds only active objects.
		CSF.target = GameObject.FindWithTag("Player").transform;
	}
	
	/// <summary>
	/// Shows only the amount just gained, not the running total; DisplayVictoryScreen passes the
	/// total.
	/// </summary>
	public virtual void UpdateScore (int amount) {
		currentScore += amount ;
		StartCoroutine(SG.DisplayScore(amount));
	}
	
	/// <summary>
	/// Re-fetches the GP component. If currentLevel is above its LevelComplete value it calls
	/// AddLevel; otherwise, in missions only, it calls UpdateLevel for the level number.
	/// SaveBackToString runs in every case.
	/// </summary>
	public virtual void LevelComplete () {
		GPP = (ch)((GameObject.FindWithTag("GP")).GetComponent(typeof(ch)));
		// Runs before saving, so the stored mission score includes any time penalty.
		if (!Survival) CheckTimerPenalty () ;
		if (currentLevel > GPP.LevelComplete) {
			GPP.AddLevel (currentScore, currentKills) ;
		} else if (!Survival) {
			GPP.UpdateLevel(LSM.levelToLoad, currentScore, currentKills);
		}
		GPP.SaveBackToString () ;
	}
	
	public virtual void Start () {
		// -1 is SleepTimeout.NeverSleep, which keeps the screen on during play.
		Screen.sleepTimeout = -1;
		// The setup calls below read the level setup and write to the SpawnManager, so these
		// lookups must come first.
		SM = (SpawnManager)((GameObject.FindWithTag("SpawnManager")).GetComponent(typeof(SpawnManager)));
		GPP = (ch)((GameObject.FindWithTag("GP")).GetComponent(typeof(ch)));
		LSM = (LevelSetupManager)((GameObject.FindWithTag("LSM")).GetComponent(typeof(LevelSetupManager)));
		Timer = (GlobalTimer)((GameObject.FindWithTag("Timer")).GetComponent(typeof(GlobalTimer)));
		CSF = (CameraSmoothFollow)((GameObject.FindWithTag("MainCamera")).GetComponent(typeof(CameraSmoothFollow)));
		SetupMaterial () ;
		SetupVehicle () ;
		SetupGame () ;
	}
	
	public virtual void SetupMaterial () {
		CamoTex = LSM.CamoTex;
		if (CamoTex == 1) {
			PlayerVehicleMaterial.mainTexture = CamoTex1;
		}
		if (CamoTex == 2) {
			PlayerVehicleMaterial.mainTexture = CamoTex2;
		}
		if (CamoTex == 3) {
			PlayerVehicleMaterial.mainTexture = CamoTex3;
		}
		if (CamoTex == 4) {
			PlayerVehicleMaterial.mainTexture = CamoTex4;
		}
		if (CamoTex == 5) {
			PlayerVehicleMaterial.mainTexture = CamoTex5;
		}
		if (CamoTex == 6) {
			PlayerVehicleMaterial.mainTexture = CamoTex6;
		}
		if (CamoTex == 7) {
			PlayerVehicleMaterial.mainTexture = CamoTex7;
		}
	}
	
	public virtual void Update () {
	}
	
	public virtual void Main () {
	}
	
}
