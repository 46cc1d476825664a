/// <summary>
/// Drives a mission-select screen that shows levels in groups of ten, one tile per level. Start
/// looks up the RGP and LSM components by tag and calls Setup, which labels the tiles with their
/// level numbers and then runs CheckLevels. CheckLevels broadcasts lock, unlock and medal messages
/// to each tile. It compares RGP's completion count and per-level record scores with the medal
/// limits that LSM reports for each level. Next and Previous move between groups and redraw.
/// GotoMissionDetails fills the detail panel for one tile and relies on RGP and LSM already being
/// assigned by Start or CheckLevels.
/// </summary>
[System.Serializable]
public class MissionManager : UnityEngine.MonoBehaviour {
    /// <summary>
    /// MissionA through MissionJ are the ten tiles of the current group, in order: tile A is level
    /// (levelGroup-1)*10+1 and tile J is levelGroup*10.
    /// </summary>
    public UnityEngine.GameObject MissionA;

    /// <summary>
    /// Each tile's D1 and D2 objects show the tens and ones digit of its level number; Setup sends
    /// them ChangeSpriteD messages.
    /// </summary>
    public UnityEngine.GameObject MissionAD1;

    public UnityEngine.GameObject MissionAD2;

    public UnityEngine.GameObject MissionB;

    public UnityEngine.GameObject MissionBD1;

    public UnityEngine.GameObject MissionBD2;

    public UnityEngine.GameObject MissionC;

    public UnityEngine.GameObject MissionCD1;

    public UnityEngine.GameObject MissionCD2;

    public UnityEngine.GameObject MissionD;

    public UnityEngine.GameObject MissionDD1;

    public UnityEngine.GameObject MissionDD2;

    public UnityEngine.GameObject MissionE;

    public UnityEngine.GameObject MissionED1;

    public UnityEngine.GameObject MissionED2;

    public UnityEngine.GameObject MissionF;

    public UnityEngine.GameObject MissionFD1;

    public UnityEngine.GameObject MissionFD2;

    public UnityEngine.GameObject MissionG;

    public UnityEngine.GameObject MissionGD1;

    public UnityEngine.GameObject MissionGD2;

    public UnityEngine.GameObject MissionH;

    public UnityEngine.GameObject MissionHD1;

    public UnityEngine.GameObject MissionHD2;

    public UnityEngine.GameObject MissionI;

    public UnityEngine.GameObject MissionID1;

    public UnityEngine.GameObject MissionID2;

    public UnityEngine.GameObject MissionJ;

    public UnityEngine.GameObject MissionJD1;

    public UnityEngine.GameObject MissionJD2;

    /// <summary>
    /// One-based index of the group of ten levels on screen; Next and Previous keep it between 1
    /// and levelGroupLimit.
    /// </summary>
    public int levelGroup;

    public int levelGroupLimit;

    public ch RGP;

    public LevelSetupManager LSM;

    public bool UnlockedNextLevel;

    public bool JustUnlocked;

    public UnityEngine.GameObject MissionStart;

    public UnityEngine.GameObject Badge;

    /// <summary>
    /// ScoreNumber1 to ScoreNumber6 are the digit slots of the record score, left to right;
    /// GotoMissionDetails fills them right-aligned, starting from ScoreNumber6 as the ones digit.
    /// </summary>
    public UnityEngine.GameObject ScoreNumber1;

    public UnityEngine.GameObject ScoreNumber2;

    public UnityEngine.GameObject ScoreNumber3;

    public UnityEngine.GameObject ScoreNumber4;

    public UnityEngine.GameObject ScoreNumber5;

    public UnityEngine.GameObject ScoreNumber6;

    public UnityEngine.GameObject ScoreGroup;

    /// <summary>
    /// These glow objects and CamoTex are reset by GotoMissionDetails each time the detail panel
    /// opens.
    /// </summary>
    public UnityEngine.GameObject F16Glow;

    public UnityEngine.GameObject RaptorGlow;

    public UnityEngine.GameObject HeliGlow;

    public UnityEngine.GameObject CamoTex;

    public MissionManager() {
    }
    
    public virtual void CheckLevels() {
        // The components are looked up again on every call, so CheckLevels also works when it runs
        // before Start.
        this.RGP = ((ch)(UnityEngine.GameObject.FindWithTag("GP").GetComponent("ch")));
        this.LSM = ((LevelSetupManager)(UnityEngine.GameObject.FindWithTag("LSM").GetComponent("LevelSetupManager")));
        int lastLevel;
        UnityEngine.GameObject mission = null;
        // Example: levelGroup 2 gives lastLevel 20, so the loop covers levels 11 to 20, one per
        // tile.
        lastLevel = (this.levelGroup * 10);
        this.LSM.Multiplayer = false;
        this.LSM.Survival = false;
        this.LSM.Missions = true;
        for (int i = (lastLevel - 9); (i <= lastLevel); ++i) {
            // levelToLoad must be set before UpdateScoreLimits, and the ScoreFor limits below are
            // read only after that call for level i.
            this.LSM.levelToLoad = i;
            this.LSM.UpdateScoreLimits();
            // Advances mission by exactly one tile per pass: null becomes A, A becomes B, and so
            // on. The tests run from J back to A so that a tile just assigned is not matched again
            // by a later test in the same pass. For example, A becomes B at the A test, and the B
            // test has already run.
            if ((mission == this.MissionJ)) {
                mission = this.MissionA;
            }
            if ((mission == this.MissionI)) {
                mission = this.MissionJ;
            }
            if ((mission == this.MissionH)) {
                mission = this.MissionI;
            }
            if ((mission == this.MissionG)) {
                mission = this.MissionH;
            }
            if ((mission == this.MissionF)) {
                mission = this.MissionG;
            }
            if ((mission == this.MissionE)) {
                mission = this.MissionF;
            }
            if ((mission == this.MissionD)) {
                mission = this.MissionE;
            }
            if ((mission == this.MissionC)) {
                mission = this.MissionD;
            }
            if ((mission == this.MissionB)) {
                mission = this.MissionC;
            }
            if ((mission == this.MissionA)) {
                mission = this.MissionB;
            }
            if ((mission == null)) {
                mission = this.MissionA;
            }
            int recordScore;
            // Stays 0 for a locked level, which matters for the level-1 check below.
            recordScore = default(int);
            if ((this.RGP.LevelComplete < i)) {
                UnityEngine.MonoBehaviour.print(i);
                UnityEngine.MonoBehaviour.print(this.RGP.LevelComplete);
                // UnlockedNextLevel is cleared here whenever any level in the group is beyond
                // LevelComplete.
                mission.BroadcastMessage("Locked");
                this.UnlockedNextLevel = false;
            }
            if ((this.RGP.LevelComplete >= i)) {
                // Medals add up: a score above the Gold limit also receives the Bronze and Silver
                // messages, in that order. LevelRecordScore is indexed from 0, so level i reads
                // entry i-1.
                mission.BroadcastMessage("Unlocked");
                recordScore = this.RGP.LevelRecordScore[(i - 1)];
                if ((this.RGP.LevelComplete >= i)) {
                    UnityEngine.MonoBehaviour.print(recordScore);
                    if ((recordScore > this.LSM.ScoreForBronze)) {
                        mission.BroadcastMessage("Bronze");
                    }
                    if ((recordScore > this.LSM.ScoreForSilver)) {
                        mission.BroadcastMessage("Silver");
                    }
                    if ((recordScore > this.LSM.ScoreForGold)) {
                        mission.BroadcastMessage("Gold");
                    }
                }
            }
            // Level 1 is always unlocked. If it was completed with a score at or above Bronze, it
            // was already unlocked above.
            if (((this.LSM.levelToLoad < 2) 
                        && (recordScore < this.LSM.ScoreForBronze))) {
                mission.BroadcastMessage("Unlocked");
            }

            try {
                // A level also unlocks when the level before it (entry i-2) reached at least the
                // Bronze limit now loaded, which is level i's limit. For level 1 the index is -1
                // and the exception is swallowed. Example: LevelComplete 12 leaves level 13 locked
                // unless level 12's record meets the limit.
                if ((this.RGP.LevelRecordScore[(i - 2)] >= this.LSM.ScoreForBronze)) {
                    mission.BroadcastMessage("Unlocked");
                }
            }
            catch (System.Exception) {
            }

            // Sends the medal messages again so that, for a completed level, they arrive after any
            // Unlocked message from the two checks above.
            if ((this.RGP.LevelComplete >= i)) {
                if ((recordScore > this.LSM.ScoreForBronze)) {
                    mission.BroadcastMessage("Bronze");
                }
                if ((recordScore > this.LSM.ScoreForSilver)) {
                    mission.BroadcastMessage("Silver");
                }
                if ((recordScore > this.LSM.ScoreForGold)) {
                    mission.BroadcastMessage("Gold");
                }
            }
        }
    }
    
    /// <summary>
    /// level is the tile position within the group. Example: levelGroup 2 and level 3 give
    /// levelNumber 13, which reads LevelRecordScore[12].
    /// </summary>
    public virtual void GotoMissionDetails(int level) {
        // ScoreGroup is shown first and hidden again by the catch below if the record lookup or
        // any step after it throws.
        this.ScoreGroup.active = true;
        int levelNumber = (((this.levelGroup - 1) * 10) + level);
        UnityEngine.MonoBehaviour.print(levelNumber);
        this.LSM.Multiplayer = false;
        this.LSM.Survival = false;
        this.LSM.Missions = true;
        this.LSM.levelToLoad = levelNumber;
        this.LSM.UpdateScoreLimits();
        int recordScore;
        try {
            recordScore = this.RGP.LevelRecordScore[(levelNumber - 1)];
            UnityEngine.MonoBehaviour.print(recordScore);
            // Digits are written right-aligned: ScoreNumber6 always gets the last character, and
            // slots left of the number's length are hidden. Example: 4520 sends D0 to
            // ScoreNumber6, D2 to 5, D5 to 4 and D4 to 3, and hides 2 and 1. A score of more than
            // six digits leaves all six slots active with no digit sent.
            string scoreText = recordScore.ToString();
            this.ScoreNumber6.active = true;
            this.ScoreNumber5.active = true;
            this.ScoreNumber4.active = true;
            this.ScoreNumber3.active = true;
            this.ScoreNumber2.active = true;
            this.ScoreNumber1.active = true;
            if ((scoreText.Length == 1)) {
                this.ScoreNumber6.BroadcastMessage("ChangeSpriteD" + scoreText[0]);
                this.ScoreNumber5.active = false;
                this.ScoreNumber4.active = false;
                this.ScoreNumber3.active = false;
                this.ScoreNumber2.active = false;
                this.ScoreNumber1.active = false;
            }
            if ((scoreText.Length == 2)) {
                this.ScoreNumber6.BroadcastMessage("ChangeSpriteD" + scoreText[1].ToString());
                this.ScoreNumber5.BroadcastMessage("ChangeSpriteD" + scoreText[0].ToString());
                this.ScoreNumber4.active = false;
                this.ScoreNumber3.active = false;
                this.ScoreNumber2.active = false;
                this.ScoreNumber1.active = false;
            }
            if ((scoreText.Length == 3)) {
                this.ScoreNumber6.BroadcastMessage("ChangeSpriteD" + scoreText[2].ToString());
                this.ScoreNumber5.BroadcastMessage("ChangeSpriteD" + scoreText[1].ToString());
                this.ScoreNumber4.BroadcastMessage("ChangeSpriteD" + scoreText[0].ToString());
                this.ScoreNumber3.active = false;
                this.ScoreNumber2.active = false;
                this.ScoreNumber1.active = false;
            }
            if ((scoreText.Length == 4)) {
                this.ScoreNumber6.BroadcastMessage("ChangeSpriteD" + scoreText[3].ToString());
                this.ScoreNumber5.BroadcastMessage("ChangeSpriteD" + scoreText[2].ToString());
                this.ScoreNumber4.BroadcastMessage("ChangeSpriteD" + scoreText[1].ToString());
                this.ScoreNumber3.BroadcastMessage("ChangeSpriteD" + scoreText[0].ToString());
                this.ScoreNumber2.active = false;
                this.ScoreNumber1.active = false;
            }
            if ((scoreText.Length == 5)) {
                this.ScoreNumber6.BroadcastMessage("ChangeSpriteD" + scoreText[4].ToString());
                this.ScoreNumber5.BroadcastMessage("ChangeSpriteD" + scoreText[3].ToString());
                this.ScoreNumber4.BroadcastMessage("ChangeSpriteD" + scoreText[2].ToString());
                this.ScoreNumber3.BroadcastMessage("ChangeSpriteD" + scoreText[1].ToString());
                this.ScoreNumber2.BroadcastMessage("ChangeSpriteD" + scoreText[0].ToString());
                this.ScoreNumber1.active = false;
            }
            if ((scoreText.Length == 6)) {
                this.ScoreNumber6.BroadcastMessage("ChangeSpriteD" + scoreText[5].ToString());
                this.ScoreNumber5.BroadcastMessage("ChangeSpriteD" + scoreText[4].ToString());
                this.ScoreNumber4.BroadcastMessage("ChangeSpriteD" + scoreText[3].ToString());
                this.ScoreNumber3.BroadcastMessage("ChangeSpriteD" + scoreText[2].ToString());
                this.ScoreNumber2.BroadcastMessage("ChangeSpriteD" + scoreText[1].ToString());
                this.ScoreNumber1.BroadcastMessage("ChangeSpriteD" + scoreText[0].ToString());
            }
            // A score exactly equal to ScoreForBronze shows the badge but sends no medal, since
            // the tests below use strict comparisons. A score exactly equal to the Silver or Gold
            // limit gets the medal below it, as its tile does.
            if ((recordScore < this.LSM.ScoreForBronze)) {
                this.Badge.gameObject.active = false;
            }
            else {
                this.Badge.gameObject.active = true;
            }
            // Unlike the tiles, the badge receives at most one medal message, chosen by range.
            if (((recordScore > this.LSM.ScoreForBronze) 
                        && (recordScore <= this.LSM.ScoreForSilver))) {
                this.Badge.BroadcastMessage("Bronze");
            }
            if (((recordScore > this.LSM.ScoreForSilver) 
                        && (recordScore <= this.LSM.ScoreForGold))) {
                this.Badge.BroadcastMessage("Silver");
            }
            if ((recordScore > this.LSM.ScoreForGold)) {
                this.Badge.BroadcastMessage("Gold");
            }
        }
        catch (System.Exception) {
            this.ScoreGroup.active = false;
        }

        // The Start button follows the same unlock rules as the tiles: level 1 is always
        // playable, the level has been completed, or the level before it has at least Bronze.
        if (((levelNumber > this.RGP.LevelComplete) && (levelNumber > 1))) {
            this.MissionStart.active = false;
        }
        else {
            this.MissionStart.active = true;
        }
        // Level 1 never gets here, so the index below is at least 0.
        if (!this.MissionStart.active) {
            try {
                if ((this.RGP.LevelRecordScore[(levelNumber - 2)] >= this.LSM.ScoreForBronze)) {
                    this.MissionStart.active = true;
                }
            }
            catch (System.Exception) {
                // Reached when there is no entry for the previous level, so the Start button stays
                // hidden.
                this.MissionStart.active = false;
            }
        }
        // Every time the panel opens, the first highlight is shown, the other two are hidden,
        // CamoTex is reset, and LSM.Vehicle and LSM.CamoTex are set to 1.
        this.F16Glow.active = true;
        this.RaptorGlow.active = false;
        this.HeliGlow.active = false;
        this.CamoTex.BroadcastMessage("Reset");
        this.LSM.Vehicle = 1;
        this.LSM.CamoTex = 1;
    }
    
    public virtual void Next() {
        // At either bound nothing changes and no redraw happens.
        if ((this.levelGroup >= this.levelGroupLimit)) {
            return;
        }
        this.levelGroup++;
        this.Setup();
    }
    
    public virtual void Previous() {
        if ((this.levelGroup <= 1)) {
            return;
        }
        this.levelGroup--;
        this.Setup();
    }
    
    /// <summary>
    /// Labels all ten tiles with two digits and then refreshes their lock and medal state through
    /// CheckLevels.
    /// </summary>
    public virtual void Setup() {
        // Group 1 shows 01 to 09 on tiles A to I, and 10 on tile J. This is the same result as the
        // general branch with a tens digit of 0.
        if ((this.levelGroup == 1)) {
            this.MissionAD1.BroadcastMessage("ChangeSpriteD0");
            this.MissionBD1.BroadcastMessage("ChangeSpriteD0");
            this.MissionCD1.BroadcastMessage("ChangeSpriteD0");
            this.MissionDD1.BroadcastMessage("ChangeSpriteD0");
            this.MissionED1.BroadcastMessage("ChangeSpriteD0");
            this.MissionFD1.BroadcastMessage("ChangeSpriteD0");
            this.MissionGD1.BroadcastMessage("ChangeSpriteD0");
            this.MissionHD1.BroadcastMessage("ChangeSpriteD0");
            this.MissionID1.BroadcastMessage("ChangeSpriteD0");
            this.MissionJD1.BroadcastMessage("ChangeSpriteD1");
            this.MissionAD2.BroadcastMessage("ChangeSpriteD1");
            this.MissionBD2.BroadcastMessage("ChangeSpriteD2");
            this.MissionCD2.BroadcastMessage("ChangeSpriteD3");
            this.MissionDD2.BroadcastMessage("ChangeSpriteD4");
            this.MissionED2.BroadcastMessage("ChangeSpriteD5");
            this.MissionFD2.BroadcastMessage("ChangeSpriteD6");
            this.MissionGD2.BroadcastMessage("ChangeSpriteD7");
            this.MissionHD2.BroadcastMessage("ChangeSpriteD8");
            this.MissionID2.BroadcastMessage("ChangeSpriteD9");
            this.MissionJD2.BroadcastMessage("ChangeSpriteD0");
        }
        if ((this.levelGroup > 1)) {
            int tensDigit = (this.levelGroup - 1);
            this.MissionAD1.BroadcastMessage("ChangeSpriteD" + tensDigit.ToString());
            this.MissionBD1.BroadcastMessage("ChangeSpriteD" + tensDigit.ToString());
            this.MissionCD1.BroadcastMessage("ChangeSpriteD" + tensDigit.ToString());
            this.MissionDD1.BroadcastMessage("ChangeSpriteD" + tensDigit.ToString());
            this.MissionED1.BroadcastMessage("ChangeSpriteD" + tensDigit.ToString());
            this.MissionFD1.BroadcastMessage("ChangeSpriteD" + tensDigit.ToString());
            this.MissionGD1.BroadcastMessage("ChangeSpriteD" + tensDigit.ToString());
            this.MissionHD1.BroadcastMessage("ChangeSpriteD" + tensDigit.ToString());
            this.MissionID1.BroadcastMessage("ChangeSpriteD" + tensDigit.ToString());
            this.MissionJD1.BroadcastMessage("ChangeSpriteD" + this.levelGroup.ToString());
            this.MissionAD2.BroadcastMessage("ChangeSpriteD1");
            this.MissionBD2.BroadcastMessage("ChangeSpriteD2");
            this.MissionCD2.BroadcastMessage("ChangeSpriteD3");
            this.MissionDD2.BroadcastMessage("ChangeSpriteD4");
            this.MissionED2.BroadcastMessage("ChangeSpriteD5");
            this.MissionFD2.BroadcastMessage("ChangeSpriteD6");
            this.MissionGD2.BroadcastMessage("ChangeSpriteD7");
            this.MissionHD2.BroadcastMessage("ChangeSpriteD8");
            this.MissionID2.BroadcastMessage("ChangeSpriteD9");
            this.MissionJD2.BroadcastMessage("ChangeSpriteD0");
        }
        this.CheckLevels();
    }
    
    public virtual void Start() {
        // Both lookups use tags and component names, so the scene needs objects tagged GP and LSM
        // that carry these components.
        this.RGP = ((ch)(UnityEngine.GameObject.FindWithTag("GP").GetComponent("ch")));
        this.LSM = ((LevelSetupManager)(UnityEngine.GameObject.FindWithTag("LSM").GetComponent("LevelSetupManager")));
        this.Setup();
    }
    
    public virtual void Update() {
    }
    
    public virtual void FixedUpdate() {
    }
    
    public virtual void Main() {
    }
}
