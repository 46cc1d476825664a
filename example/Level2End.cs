/*
 * Formats one status line for level 2 from the scene: timer, audio volume, ocean collider, ocean
 * height, bounds countdown, three sensor values and the warning screen. InvariantCulture keeps a
 * dot as the decimal mark under any locale.
 */
using System.Globalization;
using UnityEngine;

/// <summary>Level 2's show line for the end of a game, pause, ocean and bounds (J17-J20).</summary>
public static partial class Host
{
	static string Level2EndShow()
	{
		// Gives an empty string outside level 2 or while no active object is tagged Timer.
		if (Application.loadedLevel != 2 || !GameObject.FindWithTag("Timer")) return "";
		var oc = GameObject.FindWithTag("OceanCollider").GetComponent<OceanCollider>();
		var bounds = Find("LevelBounds").GetComponent<leavingLevelBounds>();
		return string.Format(CultureInfo.InvariantCulture, "end: timer {0:0.0}, volume {1}, ocean at {2} swell {3:0.00} crash {4}, out of bounds {5} countdown {6:0.0}, sensors front {7} rear {8} up {9}, warning {10}",
			GameObject.FindWithTag("Timer").GetComponent<GlobalTimer>().timer, AudioListener.volume, V(oc.transform.position), Find("Ocean").transform.position.y, oc.collided,
			bounds.PlayerLeftBounds, bounds.time, sensorfront.iy, sensorrear.ja, sensorfrontup.iz, Camera.main.GetComponent<WarningScreen>().warning ? "on" : "off");
	}
}
