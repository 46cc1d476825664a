/*
 * Boots the host into the menu, with or without a saved profile, and checks start-up, screen
 * navigation, mission tiles, vehicle and option choices, purchases, awards and the start of a
 * level, all by tapping named buttons. Boot writes the profile into a fresh temporary folder
 * before the host boots from that folder, so no profile carries over between tests. Assertions
 * read shown groups, sprite names, LevelSetupManager fields and the engine's log.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Steps;

/// <summary>Start-up and the menu (J1-J8), driven through the host's level 1 by taps, and the rules they rest on.</summary>
[Collection("engine")]
public class MenuTests
{
	// Level 1: 800, level 2: 2500, level 3: 4600, each above its Gold (300, 600, 900); kills 4, 7, 10.
	const string Played = "000800000004,002500000007,004600000010";

	static void Boot(string saved = null)
	{
		// A new folder on every boot keeps one test's profile out of the next.
		var folder = Directory.CreateTempSubdirectory().FullName;
		// With no saved text no profile file is written, and the host boots from an empty folder.
		if (saved != null) File.WriteAllText(Path.Combine(folder, "gameprofile.txt"), saved);
		Host.Boot(folder);
	}

	/// <summary>
	/// The manager is found by its LSM tag on every access.
	/// </summary>
	static LevelSetupManager LSM { get { return GameObject.FindWithTag("LSM").GetComponent<LevelSetupManager>(); } }

	[Fact]
	public void J1_StartUpReadsTheProfileAndOpensTheMenu()
	{
		Boot(Played);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Shown("Group_MainMenu"));
		Assert.False(Shown("Group_Play"));
		var show = Host.Show();
		// The totals come from the profile: 800 + 2500 + 4600 = 7900 score and 4 + 7 + 10 = 21
		// kills, with three levels complete.
		Assert.Contains("profile: LevelComplete 3 TotalScore 7900 TotalKills 21 records 800,2500,4600 / 4,7,10", show);
		Assert.Contains("Group_MainMenu", show);
	}

	[Fact]
	public void J2_TapsMoveBetweenScreensAndQuitIsLogged()
	{
		Boot();
		Taps("Btn_Play", "Btn_Tutorial");
		Assert.True(Shown("Group_Tutorial"));
		Assert.False(Shown("Group_Play"));
		Taps("Btn_GoBack", "Btn_Multiplayer", "Btn_Lan");
		Assert.True(Shown("Group_MultiplayerLAN"));
		Host.Tap("Btn_GoBack");
		Assert.True(Shown("Group_MultiplayerType"));
		Taps("Btn_GoBack", "Btn_GoBack", "Btn_Awards");
		Assert.True(Shown("Group_Awards"));
		Taps("Btn_GoBack", "Btn_Quit");
		// Quit is seen only as an entry in the engine's log.
		Assert.Contains("Application.Quit", Engine.Log);
	}

	[Theory]
	[InlineData("Btn_Play", "Group_MainMenu")]
	[InlineData("Btn_Awards", "Group_MainMenu")]
	[InlineData("Btn_Options", "Group_MainMenu")]
	[InlineData("Btn_Options,Btn_BuyMenu", "Group_Options")]
	[InlineData("Btn_Play,Btn_Missions", "Group_Play")]
	[InlineData("Btn_Play,Btn_Missions,MissionA", "Group_Missions")]
	[InlineData("Btn_Play,Btn_Survival", "Group_Play")]
	[InlineData("Btn_Play,Btn_Multiplayer", "Group_Play")]
	[InlineData("Btn_Play,Btn_Multiplayer,Btn_Online", "Group_MultiplayerType")]
	public void GoBackLeadsEachScreenToItsParent(string path, string parent)
	{
		Boot();
		Taps(path.Split(','));
		Host.Tap("Btn_GoBack");
		// The second line of the host's summary lists the active groups.
		Assert.Equal("active groups: " + parent, Host.Show().Split('\n')[1].Trim());
	}

	[Fact]
	public void ASecondTapWithinHalfASecondIsIgnored()
	{
		Boot();
		// The second tap comes one frame after the first and is ignored; the same tap half a
		// second later opens the missions.
		Host.Tap(Host.Find("Btn_Play"));
		Engine.Frame();
		Host.Tap(Host.Find("Btn_Missions"));
		Assert.False(Shown("Group_Missions"));
		Engine.Run(0.5f);
		Host.Tap(Host.Find("Btn_Missions"));
		Assert.True(Shown("Group_Missions"));
	}

	[Fact]
	public void J3_MissionTilesShowLocksMedalsAndTheChosenMissionsRecord()
	{
		Boot(Played);
		Taps("Btn_Play", "Btn_Missions");
		// A, B and C are Gold because their records top 300, 600 and 900; D is unlocked by C's
		// record, and E stays locked.
		Assert.Equal(new[] { "Gold", "Gold", "Gold", "Unlocked", "Locked" }, new[] { Sprite("MissionA"), Sprite("MissionB"), Sprite("MissionC"), Sprite("MissionD"), Sprite("MissionE") });
		Assert.Equal(("D0", "D1", "D1", "D0"), (Sprite("MissionAD1"), Sprite("MissionAD2"), Sprite("MissionJD1"), Sprite("MissionJD2")));
		Host.Tap("MissionB");
		// 2500 appears as D2 D5 D0 D0 from ScoreNumber3 to ScoreNumber6; the fifth digit,
		// ScoreNumber2, is hidden.
		Assert.Equal(("D0", "D0", "D5", "D2"), (Sprite("ScoreNumber6"), Sprite("ScoreNumber5"), Sprite("ScoreNumber4"), Sprite("ScoreNumber3")));
		Assert.False(Shown("ScoreNumber2"));
		Assert.Equal("Gold", Sprite("Badge"));
		Assert.True(Shown("Btn_Start"));
		Assert.Equal(2, LSM.levelToLoad);
		Taps("Btn_GoBack", "Btn_Next");
		// The next group starts from D1 and D2 with no records, so its first tile is Locked.
		Assert.Equal(("D1", "D2", "Locked"), (Sprite("MissionAD1"), Sprite("MissionJD1"), Sprite("MissionA")));
	}

	[Theory]
	[InlineData("000199000001", "Locked", false)]
	[InlineData("000200000001", "Unlocked", true)]
	public void TheNextLevelUnlocksOnceThePreviousRecordReachesItsBronzeLimit(string saved, string tileB, bool startShown)
	{
		Boot(saved);
		Taps("Btn_Play", "Btn_Missions");
		Assert.Equal(tileB, Sprite("MissionB"));
		Host.Tap("MissionB");
		Assert.Equal(startShown, Shown("Btn_Start"));
		Assert.False(Shown("ScoreGroup"));
	}

	[Fact]
	public void AMedalNeedsARecordAboveItsLimit()
	{
		// Level 1 exactly at Bronze (100), level 2 exactly at Silver (400), level 3 above Gold (900).
		Boot("000100000000,000400000000,000901000000");
		Taps("Btn_Play", "Btn_Missions");
		// A record exactly on a limit earns nothing above it: 100 is only Unlocked and 400 only
		// Bronze, while 901 is Gold.
		Assert.Equal(("Unlocked", "Bronze", "Gold"), (Sprite("MissionA"), Sprite("MissionB"), Sprite("MissionC")));
		Host.Tap("MissionA");
		Assert.True(Shown("Badge"));
		// The badge is shown, but with an empty sprite name when there is no medal.
		Assert.Equal("", Sprite("Badge"));
		Taps("Btn_GoBack", "MissionC");
		Assert.Equal("Gold", Sprite("Badge"));
	}

	[Fact]
	public void MissionGroupsStopAtOneAndAtTheLimit()
	{
		Boot();
		// Previous from group 1 stays on group 1, as D1 shows.
		Taps("Btn_Play", "Btn_Missions", "Btn_Previous");
		Assert.Equal("D1", Sprite("MissionJD1"));
		var mm = Object.FindObjectsOfType(typeof(MissionManager))[0] as MissionManager;
		// With the limit lowered to 2, two Next taps stop at group 2.
		mm.levelGroupLimit = 2;
		Taps("Btn_Next", "Btn_Next");
		Assert.Equal(2, mm.levelGroup);
		Assert.Equal("D2", Sprite("MissionJD1"));
		Host.Tap("MissionC");
		// MissionC in group 2 sets level 13 to load.
		Assert.Equal(13, LSM.levelToLoad);
	}

	[Fact]
	public void J4_VehicleCamoAndDifficultyGoIntoLevelSetup()
	{
		Boot();
		Taps("Btn_Play", "Btn_Survival", "Btn_Heli", "Btn_Camo", "Btn_Difficulty");
		Assert.True(Shown("HeliBtnGlowS"));
		Assert.False(Shown("F16BtnGlowS"));
		// One tap each chooses vehicle 3, the helicopter, moves camo from 1 to 2, and moves
		// difficulty from 1 to 2, Normal.
		Assert.Equal((3, 2, 2), (LSM.Vehicle, LSM.CamoTex, LSM.difficulty));
		Assert.Equal(("Next", "Normal"), (Sprite("CamoTexS"), Sprite("DifficultyLabel")));
		// Each mission choice resets camo, so a single tap after MissionB gives 2 again.
		Taps("Btn_GoBack", "Btn_Missions", "MissionA", "Btn_Camo", "Btn_Camo", "Btn_GoBack", "MissionB", "Btn_Camo");
		Assert.Equal(2, LSM.CamoTex);
	}

	[Fact]
	public void CamoWrapsAfterSevenAndDifficultyAfterHard()
	{
		Boot();
		// Six taps take camo from 1 to 7; the seventh wraps it to 1, shown as Reset.
		Taps("Btn_Play", "Btn_Survival", "Btn_Camo", "Btn_Camo", "Btn_Camo", "Btn_Camo", "Btn_Camo", "Btn_Camo");
		Assert.Equal(7, LSM.CamoTex);
		Taps("Btn_Camo", "Btn_Difficulty", "Btn_Difficulty");
		Assert.Equal((1, "Reset"), (LSM.CamoTex, Sprite("CamoTexS")));
		// Two taps take difficulty from 1 to 3, Hard, and a third wraps it to 1, Easy.
		Assert.Equal((3, "Hard"), (LSM.difficulty, Sprite("DifficultyLabel")));
		Host.Tap("Btn_Difficulty");
		Assert.Equal((1, "Easy"), (LSM.difficulty, Sprite("DifficultyLabel")));
	}

	[Fact]
	public void EachModeLightsItsOwnScreensGlowsAndAMissionResetsTheChoice()
	{
		Boot();
		Taps("Btn_Play", "Btn_Multiplayer", "Btn_Online", "Btn_Raptor");
		Assert.True(Shown("RaptorBtnGlowMPO"));
		Assert.Equal(2, LSM.Vehicle);
		Taps("Btn_GoBack", "Btn_GoBack", "Btn_Missions", "MissionA", "Btn_Raptor", "Btn_Camo", "Btn_GoBack", "MissionA");
		// Choosing a mission resets vehicle and camo to 1 and moves the glow back to the F16.
		Assert.Equal((1, 1), (LSM.Vehicle, LSM.CamoTex));
		Assert.True(Shown("F16BtnGlowM"));
		Assert.False(Shown("RaptorBtnGlowM"));
		Assert.Equal("Reset", Sprite("CamoTexM"));
	}

	[Fact]
	public void J5_SoundAndTiltToggleAndTheAlienOptionStaysHiddenUnbought()
	{
		Boot();
		Taps("Btn_Options", "Btn_Audio", "Btn_Controls");
		// One tap each turns sound off, which also pauses the AudioListener, and turns tilt
		// control on; a second tap turns both back.
		Assert.Equal((false, true, true), (LSM.Sound, AudioListener.pause, LSM.Gyro));
		Assert.Equal("ChangeSprite", Sprite("Btn_Audio"));
		Taps("Btn_Audio", "Btn_Controls");
		Assert.Equal((true, false, false), (LSM.Sound, AudioListener.pause, LSM.Gyro));
		Assert.False(Shown("Btn_AlienInvasion"));
	}

	[Fact]
	public void TheAlienOptionShowsAndTogglesOnlyWhenTheEditionIsBought()
	{
		Boot();
		LSM.AlienInvasion = true;
		Host.Tap("Btn_Options");
		Assert.Equal("AlienInvasionOff", Sprite("Btn_AlienInvasion"));
		Host.Tap("Btn_AlienInvasion");
		Assert.True(LSM.AlienInvasionOption);
		Assert.Equal("AlienInvasionOn", Sprite("Btn_AlienInvasion"));
		// Once the option is on, clearing the bought flag makes the next tap leave it on.
		LSM.AlienInvasion = false;
		Host.Tap("Btn_AlienInvasion");
		Assert.True(LSM.AlienInvasionOption);
	}

	[Fact]
	public void J6_BuyButtonsReachBillingWhichAnswersUnpaid()
	{
		Boot();
		Taps("Btn_Options", "Btn_BuyMenu", "Btn_BuyAlienInvasion", "Btn_BuyUnlockAds", "Btn_BuyNuclearTorpedo", "Btn_GoBack");
		Assert.Contains("billing: AlienInvasion not paid", Engine.Log);
		Assert.Contains("billing: NoAds not paid", Engine.Log);
		Assert.Contains("billing: NuclearTorpedo not paid", Engine.Log);
		// No unpaid purchase sets its flag, so the alien option button stays hidden.
		Assert.False(LSM.AlienInvasion || LSM.NuclearTorpedo);
		Assert.False(Shown("Btn_AlienInvasion"));
	}

	[Fact]
	public void J7_AwardsPostTheProfileTotals()
	{
		Boot(Played);
		// One run of taps covers both leaderboards, both posts, the store link and the friend
		// request.
		Taps("Btn_Awards", "Btn_ScoreLeaderboard", "Btn_KillsLeaderboard", "Btn_Twitter", "Btn_Facebook", "Btn_Dorranix", "Btn_GoBack", "Btn_Play", "Btn_Multiplayer", "Btn_FacebookFriendAppRequest");
		Assert.Contains("AwardsManager: score leaderboard 7900", Engine.Log);
		Assert.Contains("AwardsManager: kills leaderboard 21", Engine.Log);
		Assert.Contains("Twitter: post awards score 7900 kills 21", Engine.Log);
		Assert.Contains("Facebook: post awards score 7900 kills 21", Engine.Log);
		Assert.Contains("AMM: toast Posted to Facebook", Engine.Log);
		Assert.Contains(Engine.Log, l => l.StartsWith("OpenURL market://details"));
		Assert.Contains("FacebookMultiplayer: friend request sent", Engine.Log);
		// No message reached an object lacking a receiver.
		Assert.DoesNotContain(Engine.Log, l => l.Contains("no receiver"));
	}

	[Fact]
	public void J8_StartShowsLoadingAndLoadsLevelTwoAfterTwoSeconds()
	{
		Boot();
		Taps("Btn_Play", "Btn_Missions", "MissionA", "Btn_Start");
		Assert.True(Shown("LoadingScreen"));
		// The level is still 1 at 1.3 s and 2 by 1.5 s after Start.
		Engine.Run(1.3f);
		Assert.Equal(1, Application.loadedLevel);
		Engine.Run(0.2f);
		Assert.Equal(2, Application.loadedLevel);
		// levelToLoad keeps MissionA's number 1 while the loaded scene is 2, and mission mode is
		// set.
		Assert.Equal((1, true), (LSM.levelToLoad, LSM.Missions));
	}
}
