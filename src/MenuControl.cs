/*
 * Runs a touch-driven main menu. Each frame, Update checks the primary button and starts tap
 * detection. A tap is turned into a raycast from the main camera through the pointer, and the tag
 * of the collider it hits is passed to the Do coroutine as a button name. Do matches that name and
 * reacts: it switches screens by turning GameObject groups on and off, stores choices (vehicle,
 * camo, difficulty, sound, gyro) in the shared LevelSetupManager, and messages objects found by
 * tag for purchases, leaderboards, posts and multiplayer. ButtonCooler and ButtonCount together
 * let only one tap through every half second.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuControl : MonoBehaviour
{
    public GameObject btn_Play;

    public GameObject btn_Awards;

    public GameObject btn_Options;

    public GameObject btn_Quit;

    /// <summary>
    /// Screen groups. Do changes screens by turning one group off and another on, and the
    /// Btn_GoBack handler checks them to find the parent of the visible screen.
    /// </summary>
    public GameObject Group_MainMenu;

    public GameObject Group_Play;

    public GameObject Group_Awards;

    public GameObject Group_Multiplayer;

    public GameObject Group_Missions;

    public GameObject Group_Survival;

    public GameObject Group_Tutorial;

    public GameObject Group_MissionDetails;

    public GameObject Group_MultiplayerType;

    public GameObject Group_MultiplayerOnline;

    public GameObject Group_MultiplayerLAN;

    public GameObject Group_Buy;

    public GameObject btn_Back;

    public GameObject AudioBtn;

    public GameObject GyroBtn;

    public LevelSetupManager LSM;

    public float ScreenWidth;

    public float ScreenHeight;

    /// <summary>
    /// Seconds left before another tap is accepted. SingleTap sets it to 0.5, Update lowers it by
    /// frame time, and ButtonCount is cleared once it reaches zero or below.
    /// </summary>
    public float ButtonCooler;

    /// <summary>
    /// Number of taps accepted in the current cooldown window. SingleTap acts only while this is
    /// zero or less, so it works as a one-tap lock.
    /// </summary>
    public float ButtonCount;

    /// <summary>
    /// Tag of the collider last hit by SingleTap's raycast, kept as the button name handed to Do.
    /// </summary>
    public string clicked;

    /// <summary>
    /// Adds up frame time in Do and is set back to zero by Reset whenever the primary button is not
    /// held.
    /// </summary>
    public float bpcount;

    public GameObject Group_Options;

    public MissionManager MM;

    public MultiplayerManager M;

    public GameObject LL;

    /// <summary>
    /// Camo preview that Btn_Camo acts on. Btn_Missions, Btn_Survival, Btn_Online and Btn_Lan point
    /// it, and the three glow fields, at the matching M, S, MPO or MP set below, so later camo and
    /// vehicle taps affect the screen being shown.
    /// </summary>
    public GameObject CamoTex;

    /// <summary>
    /// Copy of LSM.CamoTex that cycles from 1 to 7.
    /// </summary>
    public int CamoTexCounter;

    public GameObject F16BtnGlow;

    public GameObject RaptorBtnGlow;

    public GameObject HeliBtnGlow;

    public GameObject CamoTexM;

    public GameObject F16BtnGlowM;

    public GameObject RaptorBtnGlowM;

    public GameObject HeliBtnGlowM;

    public GameObject CamoTexMP;

    public GameObject F16BtnGlowMP;

    public GameObject RaptorBtnGlowMP;

    public GameObject HeliBtnGlowMP;

    public GameObject CamoTexMPO;

    public GameObject F16BtnGlowMPO;

    public GameObject RaptorBtnGlowMPO;

    public GameObject HeliBtnGlowMPO;

    public GameObject CamoTexS;

    public GameObject F16BtnGlowS;

    public GameObject RaptorBtnGlowS;

    public GameObject HeliBtnGlowS;

    /// <summary>
    /// Receives Easy, Normal or Hard messages when the difficulty changes.
    /// </summary>
    public GameObject DifficultyLabel;

    /// <summary>
    /// Receives JoinGame or StartServerGame while the online group is visible; LanManager receives
    /// JoinServer or StartServer otherwise.
    /// </summary>
    public GameObject MultiplayerManager;

    public GameObject LanManager;

    public GameObject TwitterM;

    public GameObject FacebookM;

    public GameObject FacebookMultiplayerM;

    /// <summary>
    /// Found by the GP tag in Start; Do reads its TotalScore and TotalKills for the leaderboard and
    /// posting buttons.
    /// </summary>
    public ch RGP;

    /// <summary>
    /// Starts the camo counter at 1, the first value in the 1 to 7 cycle used by Btn_Camo.
    /// </summary>
    public MenuControl()
    {
        this.CamoTexCounter = 1;
    }

    public virtual void Start()
    {
        // Do uses LSM and RGP without checking them, so objects tagged LSM and GP must exist in
        // the scene before the first tap.
        this.LSM = (LevelSetupManager)GameObject.FindWithTag("LSM").GetComponent("LevelSetupManager");
        this.RGP = (ch)GameObject.FindWithTag("GP").GetComponent("ch");
        // With timeScale at 0, Time.deltaTime is zero and ButtonCooler would never count down, so
        // a menu reached from a paused game would stop accepting taps after the first one.
        Time.timeScale = 1f;
    }

    public virtual void GameStart()
    {
        // Tells the Persistent-tagged object and its children to run StartAd. DontRequireReceiver
        // means nothing is logged if no handler exists. Do calls this before every scene load or
        // network start.
        GameObject.FindWithTag("Persistent").BroadcastMessage("StartAd", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Update()
    {
        if (Input.deviceOrientation != DeviceOrientation.Portrait && Input.deviceOrientation != DeviceOrientation.PortraitUpsideDown && Screen.width < Screen.height && Screen.width != this.ScreenWidth)
        {
        }
        if (Input.deviceOrientation != DeviceOrientation.LandscapeRight && Input.deviceOrientation != DeviceOrientation.LandscapeLeft && Screen.width > Screen.height && Screen.width != this.ScreenWidth)
        {
        }
        // While the primary button is held, a tap check starts every frame, and the cooldown in
        // SingleTap limits this to one action per half second. When the button is released, Reset
        // runs and zeroes bpcount.
        if (Input.GetButton("Fire1"))
            StartCoroutine("DetectTap");
        else
            StartCoroutine("Reset");
        // Example: after a tap, ButtonCooler is 0.5. At 60 frames per second it drops by about
        // 0.0167 each frame and reaches zero after about 30 frames. Then ButtonCount goes back to
        // 0 and the next tap is accepted.
        if (this.ButtonCooler > 0)
            this.ButtonCooler -= 1 * Time.deltaTime;
        else
            this.ButtonCount = 0;
    }

    public virtual void DetectTap()
    {
        // Starts SingleTap when time is paused or when no tap is pending. If both are true,
        // SingleTap starts twice, but the second call sees the count raised by the first and does
        // nothing.
        if (Time.timeScale == 0)
            StartCoroutine("SingleTap");
        if (this.ButtonCount <= 0)
            StartCoroutine("SingleTap");
    }

    public virtual void SingleTap()
    {
        if (this.ButtonCount <= 0)
        {
            // The cooldown is armed before the raycast, so a tap that hits nothing still blocks
            // further taps for half a second.
            this.ButtonCooler = 0.5f;
            this.ButtonCount += 1;
            RaycastHit hit;
            // Only the nearest collider along the ray counts, and its tag must match one of the
            // names compared in Do.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit) && hit.collider.tag != null)
            {
                this.clicked = hit.collider.tag.ToString();
                try
                {
                    StartCoroutine("Do", this.clicked);
                }
                catch (Exception exception)
                {
                    // An exception raised while starting Do is logged here instead of stopping
                    // SingleTap.
                    Debug.Log(exception);
                }
            }
        }
    }

    public virtual void ShowLoading()
    {
        // Makes the LL object's transform active before a scene load or network call.
        this.LL.transform.active = true;
    }

    public virtual void Reset()
    {
        this.bpcount = 0;
    }

    /// <summary>
    /// The button names compared below are all different, so at most one block runs for each call.
    /// Blocks that use yield return pause the whole coroutine, and the difficulty block ends it
    /// early with yield break.
    /// </summary>
    public virtual System.Collections.IEnumerator Do(string button)
    {
        // The boolean flags below are compared with i, which is always true.
        bool i = true;
        this.bpcount = this.bpcount + Time.deltaTime;
        if (button == "Btn_Dorranix")
        {
            try
            {
                Application.OpenURL("market://details?q=pname:com.Dorranix.AirSuperiority/");
            }
            catch (Exception)
            {
            }
        }
        if (button == "Btn_BuyMenu")
        {
            this.Group_Options.active = false;
            this.Group_Buy.active = true;
        }
        // The option can only be toggled while LSM.AlienInvasion is true, and the button object is
        // told which state to show.
        if (button == "Btn_AlienInvasion" && this.LSM.AlienInvasion == i)
        {
            if (!this.LSM.AlienInvasionOption)
            {
                this.LSM.AlienInvasionOption = true;
                GameObject.FindWithTag("Btn_AlienInvasion").BroadcastMessage("AlienInvasionOn");
            }
            else {
                this.LSM.AlienInvasionOption = false;
                GameObject.FindWithTag("Btn_AlienInvasion").BroadcastMessage("AlienInvasionOff");
            }
        }
        // Purchase requests go to the APPBILLING-tagged object, with DontRequireReceiver so that
        // no error is logged if nothing handles them.
        if (button == "Btn_BuyAlienInvasion")
            GameObject.FindWithTag("APPBILLING").BroadcastMessage("BuyAlienInvasion", SendMessageOptions.DontRequireReceiver);
        if (button == "Btn_BuyUnlockAds")
            GameObject.FindWithTag("APPBILLING").BroadcastMessage("BuyNoAds", SendMessageOptions.DontRequireReceiver);
        if (button == "Btn_BuyNuclearTorpedo")
            GameObject.FindWithTag("APPBILLING").BroadcastMessage("BuyNuclearTorpedo", SendMessageOptions.DontRequireReceiver);
        if (button == "Btn_FacebookFriendAppRequest")
        {
            this.FacebookMultiplayerM.BroadcastMessage("AskFriendsToPlay");
        }
        if (button == "Btn_ScoreLeaderboard")
        {
            // Needs an object tagged AwardsManager in the scene; the total score is sent as the
            // message argument.
            GameObject temp = GameObject.FindWithTag("AwardsManager");
            temp.SendMessage("ScoreLeaderBoard", this.RGP.TotalScore);
        }
        if (button == "Btn_KillsLeaderboard")
        {
            GameObject temp = GameObject.FindWithTag("AwardsManager");
            temp.SendMessage("KillsLeaderBoard", this.RGP.TotalKills);
        }
        if (button == "Btn_Twitter")
        {
            // Score and kills are sent together as a two-element array, score first.
            int[] temp = {this.RGP.TotalScore, this.RGP.TotalKills};
            this.TwitterM.SendMessage("PostAwards", temp);
        }
        if (button == "Btn_Facebook")
        {
            int[] temp = {this.RGP.TotalScore, this.RGP.TotalKills};
            this.FacebookM.SendMessage("PostAwards", temp);
            GameObject.FindWithTag("AMM").BroadcastMessage("ShowToastNotification", "Posted to Facebook");
        }
        if (button == "Btn_Start")
        {
            this.GameStart();
            this.ShowLoading();
            // Waits two seconds of scaled time, which Start has set to normal speed, and then
            // loads the scene at build index 2.
            yield return new WaitForSeconds(2);
            Application.LoadLevel(2);
        }
        if (button == "Btn_QuickJoin")
        {
            this.GameStart();
            this.ShowLoading();
            yield return new WaitForSeconds(1);
            // Whether the online or the LAN manager is used depends on which multiplayer group is
            // visible when the one-second wait ends.
            if (this.Group_MultiplayerOnline.active == i)
                this.MultiplayerManager.BroadcastMessage("JoinGame");
            else
                this.LanManager.BroadcastMessage("JoinServer");
        }
        if (button == "Btn_StartServer")
        {
            this.GameStart();
            this.ShowLoading();
            yield return new WaitForSeconds(1);
            if (this.Group_MultiplayerOnline.active == i)
                this.MultiplayerManager.BroadcastMessage("StartServerGame");
            else
                this.LanManager.BroadcastMessage("StartServer");
        }
        if (button == "Btn_Camo")
        {
            // The counter is reloaded from LSM first, so the cycle continues from the stored
            // value. Example: a stored 3 becomes 4 and the preview receives Next. A stored 7 sends
            // Reset and returns both values to 1, which gives seven textures in a cycle.
            this.CamoTexCounter = this.LSM.CamoTex;
            if (this.CamoTexCounter == 7)
            {
                this.CamoTex.BroadcastMessage("Reset");
                this.CamoTexCounter = 1;
                this.LSM.CamoTex = 1;
            }
            else {
                this.CamoTexCounter++;
                this.CamoTex.BroadcastMessage("Next");
                this.LSM.CamoTex = this.CamoTexCounter;
            }
        }
        if (button == "Btn_F16")
        {
            // Vehicle codes are 1 for Btn_F16, 2 for Btn_Raptor and 3 for Btn_Heli. Each button
            // turns its own glow on and the other two off, on whichever glow set is currently
            // selected.
            this.F16BtnGlow.active = true;
            this.RaptorBtnGlow.active = false;
            this.HeliBtnGlow.active = false;
            this.LSM.Vehicle = 1;
        }
        if (button == "Btn_Heli")
        {
            this.F16BtnGlow.active = false;
            this.RaptorBtnGlow.active = false;
            this.HeliBtnGlow.active = true;
            this.LSM.Vehicle = 3;
        }
        if (button == "Btn_Raptor")
        {
            this.F16BtnGlow.active = false;
            this.RaptorBtnGlow.active = true;
            this.HeliBtnGlow.active = false;
            this.LSM.Vehicle = 2;
        }
        if (button == "MissionA")
        {
            // Mission tags A to J open the detail screen for missions 1 to 10.
            this.Group_Missions.active = false;
            this.Group_MissionDetails.active = true;
            this.MM.GotoMissionDetails(1);
        }
        if (button == "MissionB")
        {
            this.Group_Missions.active = false;
            this.Group_MissionDetails.active = true;
            this.MM.GotoMissionDetails(2);
        }
        if (button == "MissionC")
        {
            this.Group_Missions.active = false;
            this.Group_MissionDetails.active = true;
            this.MM.GotoMissionDetails(3);
        }
        if (button == "MissionD")
        {
            this.Group_Missions.active = false;
            this.Group_MissionDetails.active = true;
            this.MM.GotoMissionDetails(4);
        }
        if (button == "MissionE")
        {
            this.Group_Missions.active = false;
            this.Group_MissionDetails.active = true;
            this.MM.GotoMissionDetails(5);
        }
        if (button == "MissionF")
        {
            this.Group_Missions.active = false;
            this.Group_MissionDetails.active = true;
            this.MM.GotoMissionDetails(6);
        }
        if (button == "MissionG")
        {
            this.Group_Missions.active = false;
            this.Group_MissionDetails.active = true;
            this.MM.GotoMissionDetails(7);
        }
        if (button == "MissionH")
        {
            this.Group_Missions.active = false;
            this.Group_MissionDetails.active = true;
            this.MM.GotoMissionDetails(8);
        }
        if (button == "MissionI")
        {
            this.Group_Missions.active = false;
            this.Group_MissionDetails.active = true;
            this.MM.GotoMissionDetails(9);
        }
        if (button == "MissionJ")
        {
            this.Group_Missions.active = false;
            this.Group_MissionDetails.active = true;
            this.MM.GotoMissionDetails(10);
        }
        if (button == "Btn_Next")
            this.MM.Next();
        if (button == "Btn_Previous")
            this.MM.Previous();
        if (button == "Btn_Play")
        {
            this.Group_MainMenu.active = false;
            this.Group_Play.active = true;
        }
        if (button == "Btn_Awards")
        {
            this.Group_MainMenu.active = false;
            this.Group_Awards.active = true;
            // Runs Start again on the awards group's components each time that screen is opened.
            this.Group_Awards.BroadcastMessage("Start");
        }
        if (button == "Btn_Options")
        {
            this.Group_MainMenu.active = false;
            this.Group_Options.active = true;
        }
        if (button == "Btn_Quit")
            Application.Quit();
        // Each active group is checked in turn and swaps to its parent screen. A parent is checked
        // before its child screens, and the type screen only when neither online nor LAN just
        // turned it on, so one tap moves up one level.
        if (button == "Btn_GoBack")
        {
            if (this.Group_Play.active == i)
            {
                this.Group_Play.active = false;
                this.Group_MainMenu.active = true;
            }
            if (this.Group_Awards.active == i)
            {
                this.Group_Awards.active = false;
                this.Group_MainMenu.active = true;
            }
            if (this.Group_Options.active == i)
            {
                this.Group_Options.active = false;
                this.Group_MainMenu.active = true;
            }
            if (this.Group_Missions.active == i)
            {
                this.Group_Missions.active = false;
                this.Group_Play.active = true;
            }
            if (this.Group_MissionDetails.active == i)
            {
                this.Group_MissionDetails.active = false;
                this.Group_Missions.active = true;
            }
            if (this.Group_Survival.active == i)
            {
                this.Group_Survival.active = false;
                this.Group_Play.active = true;
            }
            if (this.Group_Tutorial.active == i)
            {
                this.Group_Tutorial.active = false;
                this.Group_Play.active = true;
            }
            if (this.Group_Multiplayer.active == i)
            {
                this.Group_Multiplayer.active = false;
                this.Group_Play.active = true;
            }
            if (this.Group_MultiplayerOnline.active)
            {
                this.Group_MultiplayerOnline.active = false;
                this.Group_MultiplayerType.active = true;
            }
            else if (this.Group_MultiplayerLAN.active)
            {
                this.Group_MultiplayerLAN.active = false;
                this.Group_MultiplayerType.active = true;
            }
            else if (this.Group_MultiplayerType.active)
            {
                this.Group_MultiplayerType.active = false;
                this.Group_Play.active = true;
            }
            if (this.Group_Buy.active)
            {
                this.Group_Buy.active = false;
                this.Group_Options.active = true;
            }
        }
        if (button == "Btn_Missions")
        {
            this.Group_Play.active = false;
            // The mission group is sent Setup. Unlike Survival and the multiplayer modes, this
            // branch keeps the current vehicle, glow state and difficulty.
            this.Group_Missions.active = true;
            this.LSM.Missions = true;
            this.CamoTex = this.CamoTexM;
            this.F16BtnGlow = this.F16BtnGlowM;
            this.RaptorBtnGlow = this.RaptorBtnGlowM;
            this.HeliBtnGlow = this.HeliBtnGlowM;
            this.Group_Missions.BroadcastMessage("Setup", SendMessageOptions.DontRequireReceiver);
        }
        if (button == "Btn_Difficulty")
        {
            // Cycles 1, 2, 3 and back to 1. The yield break after each step keeps the next check
            // from advancing the value again in the same call, and it also skips the remaining
            // blocks. A value outside 1 to 3 is left as it is.
            if (this.LSM.difficulty == 1)
            {
                this.LSM.difficulty = 2;
                this.DifficultyLabel.BroadcastMessage("Normal");
                yield break;
            }
            if (this.LSM.difficulty == 2)
            {
                this.LSM.difficulty = 3;
                this.DifficultyLabel.BroadcastMessage("Hard");
                yield break;
            }
            if (this.LSM.difficulty == 3)
            {
                this.LSM.difficulty = 1;
                this.DifficultyLabel.BroadcastMessage("Easy");
                yield break;
            }
        }
        if (button == "Btn_Survival")
        {
            // Survival resets the level, vehicle and difficulty to their first values and points
            // the camo and glow targets at the survival set.
            this.Group_Play.active = false;
            this.Group_Survival.active = true;
            this.LSM.Survival = true;
            this.LSM.levelToLoad = 0;
            this.CamoTex = this.CamoTexS;
            this.F16BtnGlow = this.F16BtnGlowS;
            this.RaptorBtnGlow = this.RaptorBtnGlowS;
            this.HeliBtnGlow = this.HeliBtnGlowS;
            this.F16BtnGlow.active = true;
            this.RaptorBtnGlow.active = false;
            this.HeliBtnGlow.active = false;
            this.LSM.Vehicle = 1;
            this.LSM.difficulty = 1;
            this.DifficultyLabel.BroadcastMessage("Easy");
        }
        if (button == "Btn_Multiplayer")
        {
            this.Group_Play.active = false;
            this.Group_MultiplayerType.active = true;
        }
        if (button == "Btn_Online")
        {
            this.Group_MultiplayerType.active = false;
            this.Group_MultiplayerOnline.active = true;
            // Calls M.Start directly each time online play is chosen, in addition to the online
            // screen settings below.
            this.M.Start();
            this.LSM.Multiplayer = true;
            this.CamoTex = this.CamoTexMPO;
            this.F16BtnGlow = this.F16BtnGlowMPO;
            this.RaptorBtnGlow = this.RaptorBtnGlowMPO;
            this.HeliBtnGlow = this.HeliBtnGlowMPO;
            this.F16BtnGlow.active = true;
            this.RaptorBtnGlow.active = false;
            this.HeliBtnGlow.active = false;
            this.LSM.Vehicle = 1;
        }
        if (button == "Btn_Lan")
        {
            this.Group_MultiplayerType.active = false;
            this.Group_MultiplayerLAN.active = true;
            this.LSM.Multiplayer = true;
            this.CamoTex = this.CamoTexMP;
            this.F16BtnGlow = this.F16BtnGlowMP;
            this.RaptorBtnGlow = this.RaptorBtnGlowMP;
            this.HeliBtnGlow = this.HeliBtnGlowMP;
            this.F16BtnGlow.active = true;
            this.RaptorBtnGlow.active = false;
            this.HeliBtnGlow.active = false;
            this.LSM.Vehicle = 1;
        }
        if (button == "Btn_Tutorial")
        {
            this.Group_Play.active = false;
            this.Group_Tutorial.active = true;
        }
        if (button == "Btn_Audio")
        {
            // Turning sound off pauses the AudioListener for the whole game. After either change,
            // the button is told to swap its sprite.
            if (this.LSM.Sound == i)
            {
                this.LSM.Sound = false;
                AudioListener.pause = true;
            }
            else {
                this.LSM.Sound = true;
                AudioListener.pause = false;
            }
            this.AudioBtn.BroadcastMessage("ChangeSprite");
        }
        if (button == "Btn_Controls")
        {
            // Flips the gyro setting stored in LSM and tells the button to change its sprite.
            if (this.LSM.Gyro == i)
                this.LSM.Gyro = false;
            else
                this.LSM.Gyro = true;
            this.GyroBtn.BroadcastMessage("ChangeSprite");
        }
        // Ends the coroutine on the next frame for every button that did not end it earlier.
        yield return null;
    }

    public virtual void Main()
    {
    }
}
