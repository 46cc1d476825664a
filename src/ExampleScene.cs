#region Imports

using UnityEngine;

#endregion

/*
This is a fairly convoluted example of how to use the radar. We're attaching a RadarArrows script to the MainCamera (in ExampleScene anyway). We attach this script to the camera
	in order to get the correct pixel resolution for that camera. This script only includes a display for GUI, and some very basic controls for movement (wasd, space, alt, arrow keys).
	The important variables are:
		arrow: The actual symbol to be displayed as an arrow on the screen. Be sure to attach one before running this script.
		size: The size of the arrow given to the arrow on screen. Default is 30 pixels.
		tagToFind: The tag of the objects to find. Default is "Enemy".
		hoverOnScreen: determines wether or not arrows hover for objects who's relative coordinates are on screen.
		distanceAbove: the distance the arrows hovers above an object.
		blindSpot: determines the blind spot size of the display. The "blindspot" is the percentage (centered on the screen) that the radar won't show any objects.]
		hoverAngle: (For use when hoverOnScreen is enabled) determines the direction that the arrows will hover at. 0 or 361 is to the right of the object, 90 is down, 180 is left, and 270 is up.
	All values excpet arrow are editable when the game is running.
*/
[System.Serializable]
public class ExampleScene : MonoBehaviour
{
	public Transform enemy;

	public void Update()
	{
		// Each key pair gives -1, 0 or +1, halved to move 0.5 units per frame; holding W alone
		// moves 0.5 along local up.
		transform.Translate(Vector3.up * ((Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0)) / 2);
		transform.Translate(Vector3.right * ((Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0)) / 2);
		transform.Translate(Vector3.forward * ((Input.GetKey(KeyCode.Space) ? 1 : 0) - (Input.GetKey(KeyCode.LeftAlt) ? 1 : 0)) / 2);
		// Arrow keys turn one degree per frame.
		transform.Rotate(Vector3.up * ((Input.GetKey(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKey(KeyCode.LeftArrow) ? 1 : 0)));
		transform.Rotate(Vector3.right * ((Input.GetKey(KeyCode.DownArrow) ? 1 : 0) - (Input.GetKey(KeyCode.UpArrow) ? 1 : 0)));
	}

	public void OnGUI()
	{
		// Expects a RadarArrows on this same GameObject; every control below edits it directly.
		RadarArrows r = (RadarArrows)gameObject.GetComponent(typeof(RadarArrows));

		if (GUILayout.Button("Spawn Enemy"))
		{
			// Integer Random.Range excludes its max, so x falls in -100..39 and y, z in -100..99.
			Transform spawned = (Transform)Instantiate(enemy, new Vector3(Random.Range(-100, 40), Random.Range(-100, 100), Random.Range(-100, 100)), Quaternion.identity);
		}

		GUILayout.Label("Blind Spot");		//slider code for the blind spot
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("-")) r.blindSpot -= 0.1f;
		GUILayout.Label("" + r.blindSpot);
		if (GUILayout.Button("+")) r.blindSpot += 0.1f;
		// Rounding to one decimal keeps repeated 0.1 steps from drifting, so 0.30000001 shows as
		// 0.3.
		r.blindSpot = Mathf.Round(r.blindSpot * 10) / 10;
		GUILayout.EndHorizontal();

		GUILayout.Label("Distance Above");	//slider code for the distanceAbove variable
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("-")) r.distanceAbove -= 0.1f;
		GUILayout.Label("" + r.distanceAbove);
		if (GUILayout.Button("+")) r.distanceAbove += 0.1f;
		r.distanceAbove = Mathf.Round(r.distanceAbove * 10) / 10;
		GUILayout.EndHorizontal();

		GUILayout.Label("Size");				//slider code for the size
		GUILayout.BeginHorizontal();
		// Size moves in whole steps of 2, so an even size keeps halfSize whole.
		if (GUILayout.Button("-")) r.size -= 2;
		GUILayout.Label("" + r.size);
		if (GUILayout.Button("+")) r.size += 2;
		GUILayout.EndHorizontal();

		r.hoverOnScreen = GUILayout.Toggle(r.hoverOnScreen, "Hover on-screen");

		GUILayout.Label("Hover Angle");
		// Slider covers 0 to 360, the same degree range hoverAngle uses.
		r.hoverAngle = GUILayout.HorizontalSlider(r.hoverAngle, 0, 360);   //slider code for the hoverAngle
	}
}
