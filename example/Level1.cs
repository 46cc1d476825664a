using System.Linq;
using UnityEngine;

public static partial class Host
{
	/// <summary>Level 1: the menu. Each screen is a group of tagged buttons (children, so they are hit only
	/// while the group shows); only the main menu starts active. UI objects that get sprite messages carry SpriteDisplay.</summary>
	static void Level1()
	{
		Make("Main Camera", "MainCamera").Add<Camera>();
		var mc = Make("MenuControl").Add<MenuControl>();

		var main = Group("Group_MainMenu", true);
		mc.btn_Play = Button("Btn_Play", main);
		mc.btn_Awards = Button("Btn_Awards", main);
		mc.btn_Options = Button("Btn_Options", main);
		mc.btn_Quit = Button("Btn_Quit", main);

		var play = Group("Group_Play");
		Button("Btn_Missions", play);
		Button("Btn_Survival", play);
		Button("Btn_Multiplayer", play);
		Button("Btn_Tutorial", play);
		mc.btn_Back = Button("Btn_GoBack", play);

		// Missions: ten tiles (locks and medals) with two digit objects each, beside the tile so
		// the tile's Locked/medal broadcasts do not reach the digits.
		var missions = Group("Group_Missions");
		var mm = Make("MissionManager", "", missions).Add<MissionManager>();
		mm.levelGroup = 1;
		mm.levelGroupLimit = 9;
		foreach (var l in "ABCDEFGHIJ")
		{
			string n = "Mission" + l;
			Set(mm, n, Sprite(Button(n, missions)));
			Set(mm, n + "D1", Sprite(Make(n + "D1", "", missions)));
			Set(mm, n + "D2", Sprite(Make(n + "D2", "", missions)));
		}
		Button("Btn_Next", missions);
		Button("Btn_Previous", missions);
		Button("Btn_GoBack", missions);

		var details = Group("Group_MissionDetails");
		mm.ScoreGroup = Make("ScoreGroup", "", details);
		for (int i = 1; i <= 6; i++) Set(mm, "ScoreNumber" + i, Sprite(Make("ScoreNumber" + i, "", mm.ScoreGroup)));
		mm.Badge = Sprite(Make("Badge", "", mm.ScoreGroup));
		mm.MissionStart = Button("Btn_Start", details);
		Vehicles(details, "M", out mc.F16BtnGlowM, out mc.RaptorBtnGlowM, out mc.HeliBtnGlowM, out mc.CamoTexM);
		(mm.F16Glow, mm.RaptorGlow, mm.HeliGlow, mm.CamoTex) = (mc.F16BtnGlowM, mc.RaptorBtnGlowM, mc.HeliBtnGlowM, mc.CamoTexM);
		Button("Btn_GoBack", details);

		var survival = Group("Group_Survival");
		Vehicles(survival, "S", out mc.F16BtnGlowS, out mc.RaptorBtnGlowS, out mc.HeliBtnGlowS, out mc.CamoTexS);
		mc.DifficultyLabel = Sprite(Button("Btn_Difficulty", survival, "DifficultyLabel"));
		Button("Btn_Start", survival);
		Button("Btn_GoBack", survival);

		var tutorial = Group("Group_Tutorial");
		Button("Btn_GoBack", tutorial);

		// Twitter and Facebook are the social plugins' objects; the awards screen re-sends them Start when it opens.
		var awards = Group("Group_Awards");
		Button("Btn_ScoreLeaderboard", awards);
		Button("Btn_KillsLeaderboard", awards);
		(mc.TwitterM = Button("Btn_Twitter", awards, "Twitter")).Add<Social>();
		(mc.FacebookM = Button("Btn_Facebook", awards, "Facebook")).Add<Social>();
		Button("Btn_Dorranix", awards);
		Button("Btn_GoBack", awards);

		// The alien-invasion toggle stays hidden until EditionCheck finds the edition bought.
		var options = Group("Group_Options");
		mc.AudioBtn = Sprite(Button("Btn_Audio", options));
		mc.GyroBtn = Sprite(Button("Btn_Controls", options));
		var alien = Sprite(Button("Btn_AlienInvasion", options));
		alien.active = false;
		Make("EditionCheck", "", options).Add<EditionCheck>().AlienInvasion = alien;
		Button("Btn_BuyMenu", options);
		Button("Btn_GoBack", options);

		var buy = Group("Group_Buy");
		Button("Btn_BuyAlienInvasion", buy);
		Button("Btn_BuyUnlockAds", buy);
		Button("Btn_BuyNuclearTorpedo", buy);
		Button("Btn_GoBack", buy);

		var type = Group("Group_MultiplayerType");
		Button("Btn_Online", type);
		Button("Btn_Lan", type);
		(mc.FacebookMultiplayerM = Button("Btn_FacebookFriendAppRequest", type, "FacebookMultiplayer")).Add<Social>();
		Button("Btn_GoBack", type);

		// The online lobby's manager (tag ONLINE) lives in its screen; it sets itself up when the screen opens.
		var online = Group("Group_MultiplayerOnline");
		Vehicles(online, "MPO", out mc.F16BtnGlowMPO, out mc.RaptorBtnGlowMPO, out mc.HeliBtnGlowMPO, out mc.CamoTexMPO);
		mc.MultiplayerManager = Make("MultiplayerManager", "ONLINE", online);
		mc.M = mc.MultiplayerManager.Add<MultiplayerManager>();
		mc.MultiplayerManager.Add<NetworkView>();
		mc.M.typeName = Lobby = "JetGame";
		mc.M.gameName = "Game";
		mc.M.MultiplayerTick = Sprite(Make("MultiplayerTick", "", online));
		mc.M.JoinServer = Button("Btn_QuickJoin", online);
		mc.M.StartServer = Button("Btn_StartServer", online);
		Button("Btn_GoBack", online);

		var lan = Group("Group_MultiplayerLAN");
		Vehicles(lan, "MP", out mc.F16BtnGlowMP, out mc.RaptorBtnGlowMP, out mc.HeliBtnGlowMP, out mc.CamoTexMP);
		Button("Btn_QuickJoin", lan);
		Button("Btn_StartServer", lan);
		Button("Btn_GoBack", lan);
		mc.LanManager = Make("LanManager", "LAN");
		mc.LanManager.Add<LanManager>();

		mc.Group_MainMenu = main; mc.Group_Play = play; mc.Group_Missions = missions; mc.Group_MissionDetails = details;
		mc.Group_Survival = survival; mc.Group_Tutorial = tutorial; mc.Group_Awards = awards; mc.Group_Options = options;
		mc.Group_Buy = buy; mc.Group_MultiplayerType = type; mc.Group_MultiplayerOnline = online; mc.Group_MultiplayerLAN = lan;
		mc.Group_Multiplayer = Group("Group_Multiplayer", false, "Group_Multiplayer");
		mc.MM = mm;
		(mc.CamoTex, mc.F16BtnGlow, mc.RaptorBtnGlow, mc.HeliBtnGlow) = (mc.CamoTexM, mc.F16BtnGlowM, mc.RaptorBtnGlowM, mc.HeliBtnGlowM);
		mc.LL = Make("LoadingScreen");
		mc.LL.active = false;
		if (!Extras.Contains(MenuLine)) Extras.Add(MenuLine);
	}

	/// <summary>A screen: groups other than the main menu start hidden.</summary>
	static GameObject Group(string name, bool on = false, string tag = "")
	{
		var g = Make(name, tag);
		g.active = on;
		return g;
	}

	static GameObject Sprite(GameObject go) { go.Add<SpriteDisplay>(); return go; }

	/// <summary>A field set by name, as the inspector would (the tiles and digits come in runs).</summary>
	static void Set(object target, string field, object value) { target.GetType().GetField(field).SetValue(target, value); }

	/// <summary>A screen's vehicle buttons with their glows (F16 lit) and the camouflage button that shows the camo.</summary>
	static void Vehicles(GameObject group, string s, out GameObject f16, out GameObject raptor, out GameObject heli, out GameObject camo)
	{
		f16 = Make("F16BtnGlow" + s, "", Button("Btn_F16", group));
		raptor = Make("RaptorBtnGlow" + s, "", Button("Btn_Raptor", group));
		heli = Make("HeliBtnGlow" + s, "", Button("Btn_Heli", group));
		raptor.active = heli.active = false;
		camo = Sprite(Button("Btn_Camo", group, "CamoTex" + s));
	}

	/// <summary>The menu's extra show line: the buttons showing, lit vehicle glows and the audio listener's pause.</summary>
	static string MenuLine()
	{
		if (Application.loadedLevel != 1) return null;
		var buttons = Object.FindObjectsOfType(typeof(BoxCollider)).Select(c => ((Component)c).tag);
		var glows = Object.FindObjectsOfType(typeof(Transform)).Select(t => t.name).Where(n => n.Contains("BtnGlow"));
		return "menu: buttons " + string.Join(" ", buttons) + "  glows " + string.Join(" ", glows) + "  audio paused " + AudioListener.pause;
	}
}
