using UnityEngine;
using System.Collections;

[System.Serializable]
public class VictoryDisplay : MonoBehaviour
{
public Font MyFont;

public int originalWidth = 320; // define here the original resolution
public float originalHeight = 480; // you can use any resolution you want

public int Score;
public int Kills;

private Vector3 scale;
/// <summary>
/// This sits near the right edge on whatever screen size is present when the object is created.
/// </summary>
private Rect windowRect = new Rect (Screen.width - 90f, 20, 250, 50);

public bool fade;
public Color myColor;


//On Start()
public void Start () {
	myColor = Color.white;
}


//On Update
public void Update () {
    // Alpha moves by one unit per second, so a full fade in or out takes about a second.
    if(fade && myColor.a > 0)
    myColor.a = myColor.a - Time.deltaTime;
    
    if(!fade && myColor.a < 1)
    myColor.a = myColor.a + Time.deltaTime;
}

//Functions for scale
public void OnGUI ()
{
	GUIStyle boldStyle = GUI.skin.GetStyle ("Label");
	boldStyle.alignment = TextAnchor.UpperRight;
	
	boldStyle.normal.textColor = myColor;
	boldStyle.fontSize = 26;
	
	// Compute how much we need to scale the GUI.
	scale.x = Screen.width/(float)originalWidth; // calculate hor scale
	scale.y = Screen.height/originalHeight; // calculate vert scale
	scale.z = 1;

	// Cache the GUI Matrix
	Matrix4x4 svMat = GUI.matrix;

	// Scale the GUI for devices with bigger Resolution
	GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, scale);

	GUI.skin.font = MyFont;
	// The score is placed in the 320 by 480 layout and then scaled up to the real screen.
	GUI.Label(new Rect(80, 10, 230, 50), Score.ToString (), boldStyle);
	
	GUI.matrix = svMat; // restore matrix
	// Restore the Cached the GUI Matrix
	
	
	
}

/// <summary>
/// Shows the score at full strength for 3 seconds before it begins to fade.
/// </summary>
public IEnumerator DisplayScore(int s)
{
Score = s;
fade = false;
yield return new WaitForSeconds(3);
fade = true;
}
}
