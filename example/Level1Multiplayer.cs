using UnityEngine;

public static partial class Host
{
	/// <summary>The menu's multiplayer part: MultiplayerManager (tag ONLINE, with a NetworkView for its
	/// RPCs) and its Yes/No tick and join/host buttons on the online screen, and LanManager (tag LAN).
	/// Call it once the menu's MenuControl and its Group_MultiplayerOnline exist; MenuControl gets
	/// the managers. The LAN screen's Btn_QuickJoin and Btn_StartServer are plain menu buttons.</summary>
	public static void MenuMultiplayer(GameObject menuRoot)
	{
		var menu = (MenuControl)GameObject.FindObjectsOfType(typeof(MenuControl))[0];
		var online = menu.Group_MultiplayerOnline;
		menu.MultiplayerManager = Make("MultiplayerManager", "ONLINE", menuRoot);
		menu.MultiplayerManager.Add<NetworkView>();
		var m = menu.M = menu.MultiplayerManager.Add<MultiplayerManager>();
		m.typeName = Lobby = "JetsMultiplayer";
		m.gameName = "Game";
		m.MultiplayerTick = Make("MultiplayerTick", "", online);
		m.MultiplayerTick.Add<SpriteDisplay>();
		m.JoinServer = Button("Btn_QuickJoin", online);
		m.StartServer = Button("Btn_StartServer", online);
		menu.LanManager = Make("LanManager", "LAN", menuRoot);
		menu.LanManager.Add<LanManager>();
	}
}
