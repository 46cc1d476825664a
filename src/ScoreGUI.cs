#region Imports

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#endregion

[Serializable]
public class ScoreGUI : MonoBehaviour
{
	public Font MyFont;
	private Vector3 scale;
	public float originalWidth = 400.0f;
	public float originalHeight = 400.0f;
	private Rect windowRect = new Rect(Screen.width - 20, 20, 250, 50);
	public int Score;
	public bool fade;  //Used in fade effect of score
	public Color myColor;
	//In your start you should start the alpha of the Color at one.
	//When we want to fade the score out we set fade to true. Fade out starts immedeately and over the next second.
	//When we want to fade in, we set fade to false and a new score will gradually appear onscreen. If another fade in occurs
	//before the previous fade in is complete it immediately is set to the new score and fades in over the next second.
	//When no fade in occurs after three seconds, the fade out is set to true and old score fades out over the next second.
	//This logic is run in Update(). Set the color of the score to myColor in OnGUI()

	public void Start()
	{
		// White starts fully opaque, alpha 1.
		myColor = Color.white;
	}

	/// <summary>
	/// Alpha moves 1 per second toward 0 or 1 and can pass either bound slightly on the last step.
	/// </summary>
	public void Update()
	{
		if (fade && myColor.a > 0)
			myColor.a -= Time.deltaTime;
		if (!fade && myColor.a < 1)
			myColor.a += Time.deltaTime;
	}

	public void OnGUI()
	{
		// Edits the skin's own Label style object, so later labels drawn with this skin also get
		// these settings.
		GUIStyle myStyle = GUI.skin.GetStyle("Label");
		myStyle.alignment = TextAnchor.UpperRight;
		myStyle.normal.textColor = myColor;
		myStyle.fontSize = 26;
		// Calculate ratios
		scale.x = Screen.width / originalWidth;
		// Layout is in 400x400 units; an 800x600 screen scales by (2, 1.5).
		scale.y = Screen.height / originalHeight;
		scale.z = 1;
		// Save the current matrix
		var svMat = GUI.matrix;
		// Apply scaling
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		// Update the Current Skin
		GUI.skin.font = MyFont;
		// Draw a label that contains the score to the screen.
		GUI.Label(new Rect(160, 10, 230, 50), Score.ToString(), myStyle);
		// Restore old GUImatrix
		GUI.matrix = svMat;
	}

	/// <summary>
	/// Must be run with StartCoroutine. Each call starts its own 3-second timer, and an earlier
	/// call's timer still sets fade when it ends.
	/// </summary>
	public IEnumerator DisplayScore(int s)
	{
		Score = s;
		fade = false;
		yield return new WaitForSeconds(3);
		fade = true;
	}
}
