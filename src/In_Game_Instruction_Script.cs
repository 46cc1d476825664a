/*
 * Draws two fixed text labels near the top-left of the screen on every GUI pass: a credits note
 * and the key bindings for throttle, sideways, forward and turning movement.
 */
#region Imports

using System;
using UnityEngine;

#endregion

[Serializable]
public class In_Game_Instruction_Script : MonoBehaviour
{
	public void OnGUI()
	{
		GUI.Label(new Rect(130, 5, 500, 100), "Copyright Sam Fielder, 2010\n\nAll artwork in this tutorial was found free online via Turbosquid.com\n" +
		"this tutorial can be found on my website, www.fielder.example/Sam/Blog");
		GUI.Label(new Rect(130, 80, 500, 100), "Use the W and S keys to adjust the throttle,\nA and D keys to move the helicopter sideways,\n" +
		"UP and DOWN to move the helicopter forward and backward,\nand LEFT and RIGHT to turn the helicopter left and right.");
	}
}
