#region Imports

using System;
using UnityEngine;

#endregion

/*
This script is designed to be attached to a camera. It draws objects on Screen that are contained within the camera, around the edges in the direction of
	said object. Enjoy!
*/
[Serializable]
public class RadarArrows : MonoBehaviour
{
	// Public - visible in editor / changeable by other scripts

	public Texture arrow;				//the actual symbol for the arrow
	public float size = 30;				//in pixels
	public string tagToFind = "Enemy";	//the tag of the objects you wan the arrows to point towards
	public bool hoverOnScreen = true;		//hovers the arrow above the object if on the screen.
	public float distanceAbove = 20;	//distance above the object in world units
	public float blindSpot = 0.5f;	//the percent area (centered on the screen) in which you don't see any arrows (0-1, .5 is half, 1 is max)
	public float hoverAngle = 270;	//direction from the object you want the arrows to float. 0 or 361 is right, 90 is down, 180 is left, and 270 is up.

	// Private - only this script can access these, so other GameObjects will not be able to edit these

	private float xCenter;		//x coordinate of the center around the screen
	private float yCenter;		//y coordinate of the center around the screen
	private float halfSize;		//halfsize is used to offset textures, gets the center right
	private float screenSlope;		//the screen slope is used to determine whether the edge of the screen is horizontal or vertical
	/// <summary>
	/// Stays false unless Start finds both a camera and a texture; OnGUI draws nothing while it is
	/// false.
	/// </summary>
	private bool errorless = false;					//errorless variable determines whether or not this script will launch its draw function
	private Camera cam;						//reference to the camera object


	/// <summary>
	/// Checks run once here, so adding a camera or texture later does not turn drawing on.
	/// </summary>
	public void Start()			//regular startup for a script
	{
		var temp = (Camera)gameObject.GetComponent(typeof(Camera));
		if (gameObject.GetComponent(typeof(Camera)))		//if the script is attached to a camera
		{
			cam = temp;			//Create a referance to ourselves and our default arrow texture
			if (arrow != null)	//if the texture is attached (checks on start)
			{
				errorless = true;
			}
			else				//the arrow texture was not attached, the script will not attempt to draw anything, drawing a texture with a null value (the default in Unity) 
			{					//will cause an error
				Debug.Log("Please attach an arrow texture to the RadarArrow script.");
				errorless = false;
			}
		}
		else			//script is not attached to a camera.
		{
			Debug.Log("RadarArrows must be attach to a camera.");
			errorless = false;
		}
	}

	public void OnGUI()			//This is where the script actually does something, it is attached to a custom event that will check 30-100 times a second
	{							//(depending on the refresh rate of your monitor)
		// OnGUI runs for several event types per frame; drawing only on Repaint draws each arrow
		// once.
		if (Event.current.type.Equals(EventType.Repaint) && errorless)	//Check to see if we want to redraw, and if so, and we're errorless, continue
		{
			xCenter = cam.pixelWidth / 2;			//calculations for the center of the screen and the slope of the screen.
			yCenter = cam.pixelHeight / 2;
			// Example: an 800x600 camera gives a center of (400, 300) and a screenSlope of 0.75.
			screenSlope = cam.pixelHeight / cam.pixelWidth;
			halfSize = size / 2;

			var targets = GameObject.FindGameObjectsWithTag(tagToFind);	//find all objects with the correct tag

			foreach (GameObject t in targets)	//all of this is done for every object found
			{
				// Example: hoverAngle 270 gives offsetAngle = 90, so direc is the camera's up vector and
				// the offset point sits distanceAbove units above the object.
				float offsetAngle = hoverAngle - 180;
				var ai = offsetAngle * Mathf.Deg2Rad;	//calculates all angle values
				var direc = cam.transform.right * Mathf.Cos(ai) + cam.transform.up * Mathf.Sin(ai);  //steps to calculate the offset in any direction relative to the vector of the camera
																									//mathf takes radians, not degrees.

				var myTarget = t.transform.position + (direc * distanceAbove);	// a target position directly above the target
				// Viewport x and y run 0..1 from the bottom-left; z is depth along the view,
				// negative behind the camera.
				var TargetXYZ = cam.WorldToViewportPoint(myTarget);		//converts the position to the screen coordinates, z indicates whether or not you're in front of
																		//the target object.

				if (TargetXYZ.z < 0)	//does all rotations such that the edges of the screen line up with 0's and 1's (without this the screen will be mirrored.)
				{
					TargetXYZ.x = 1 - TargetXYZ.x;
					TargetXYZ.y = 1 - TargetXYZ.y;
				}

				// Example: blindSpot 0.5 gives a box from 0.25 to 0.75 on both axes; targets
				// inside it get neither an edge arrow nor a hover arrow.
				if ((!(TargetXYZ.z < 0)) && ((TargetXYZ.x <= 0.5f + (blindSpot / 2) && (TargetXYZ.x >= 0.5f - (blindSpot / 2))) && ((TargetXYZ.y >= 0.5f - (blindSpot / 2) && TargetXYZ.y <= (0.5f + (blindSpot / 2))))))
					continue;	//if the object is in front of the camera, and colliding with the "blind spot", the object will not be drawn.

				var xPos = TargetXYZ.x * cam.pixelWidth;		//converting x, y to screen coordinates
				// Viewport y grows upward and GUI y grows downward, so y is flipped; 0.25 on a
				// 600-high camera becomes 450.
				var yPos = cam.pixelHeight - (TargetXYZ.y * cam.pixelHeight);

				if (TargetXYZ.z < 0 || yPos < 0 || yPos > cam.pixelHeight || xPos < 0 || xPos > cam.pixelWidth)		//if (with previous logic still in tact) the object is NOT on-screen, draw an arrow onscreen.
				{
					var angle = CalculateAngle(cam.pixelWidth / 2, cam.pixelHeight / 2, xPos, yPos);		//calculate the angle between seeable (without turning 180 degrees) object and the center of the screen, call this our "angle of incidence",
					Vector2 newPos = ProjectToEdge(xPos, yPos);									//calculate the intersect with the screen

					// RotateAroundPivot changes GUI.matrix; the opposite rotation after the draw
					// must follow, or every later arrow inherits this turn.
					GUIUtility.RotateAroundPivot(angle, newPos);		//makes the calculated angle be the new angle of the arrow
					Graphics.DrawTexture(new Rect(newPos.x - halfSize, newPos.y - halfSize, size, size), arrow);		//draws our texture.
					GUIUtility.RotateAroundPivot(-angle, newPos);		//undos the called for rotation so as not to unintentionally rotate the texture permenent.
				}
				else if (hoverOnScreen)				//If the object is on-screen and the "hoverOnScreen" variable is true, we draw the texture above the object.
				{									//hoverAngle determines where

					// GUI y points down, so the sine part is subtracted from yPos below.
					var newY = Mathf.Sin(ai) * size;
					var newX = Mathf.Cos(ai) * size;     //same steps as above (creating the direc vector) with regard to getting hoverAngle in-place

					// -offsetAngle + 180 equals 360 - hoverAngle; hoverAngle 270 turns the arrow 90
					// degrees.
					GUIUtility.RotateAroundPivot(-offsetAngle + 180, new Vector2(xPos + newX, yPos - newY));		//rotate around an adjusted pivot point based on the hoverAngle variable
					Graphics.DrawTexture(new Rect(xPos + newX, yPos - newY - halfSize, size, size), arrow, null);	//draw at an adjusted point based on the hoverAngle and distanceAbove variable.
					GUIUtility.RotateAroundPivot(offsetAngle - 180, new Vector2(xPos + newX, yPos - newY));		//rotate back.
				}
			}
		}
	}

	/// <summary>
	/// Returns degrees from (x1, y1) to (x2, y2) in GUI space, in -90..270. A zero xDif divides to
	/// ±Infinity, which Atan maps to ±90.
	/// </summary>
	public float CalculateAngle(float x1, float y1, float x2, float y2)
	{
		var xDif = x2 - x1;
		var yDif = y2 - y1;

		var radians = Mathf.Atan(yDif / xDif);  //calculate the inverse tangent. result is in radians and has a possible domain of (-90 degrees, 90 degrees)

		var angle = radians * 180 / Mathf.PI;		//convert back to degrees

		// Atan only covers the right half; 180 moves left-half results across, so xDif -10, yDif 0
		// gives 180.
		if (xDif < 0)							//we don't correctly attain the angle when our slope is negative, so adding 180 degrees fixes the problem
			angle += 180;

		return angle;
	}

	/// <summary>
	/// Moves the point along the line from the screen center to a border inset by halfSize, keeping
	/// the whole arrow on screen. Example: 800x600, size 30, point (1600, 300) returns (785, 300).
	/// </summary>
	public Vector2 ProjectToEdge(float x2, float y2)
	{
		var xDif = x2 - cam.pixelWidth / 2;
		var yDif = y2 - cam.pixelHeight / 2;	//more trig finding intersect with screen.

		var slope = yDif / xDif;				//slope is for determining whether the screen edge is vertical or horizontal.

		var retVal = new Vector2(0, 0);			//return value, set to 0 originally.

		var m = 0.0f;						//value of "m" multiplied by one direction to obtain the intercept with the screen edge (y = mx + b, y = the vector direction, m = multiplier)

		// Steeper than the screen diagonal means the line meets the top or bottom edge first.
		if (slope > screenSlope || slope < -screenSlope)	//logic to find the correct multiplier given your slope (takes distance to intersect into account)
		{
			m = ((yCenter - halfSize) / yDif);

			if (yDif < 0)
			{
				retVal.y = halfSize;
				// m is negative when yDif is; flipping it keeps x moving toward the target's side.
				m *= -1;
			}
			else
			{
				retVal.y = cam.pixelHeight - halfSize;
			}

			retVal.x = xCenter + (xDif * m);
		}
		else
		{
			m = ((xCenter - halfSize) / xDif);

			if (xDif < 0)
			{
				retVal.x = halfSize;
				// Same sign flip as above, for the left edge.
				m *= -1;
			}
			else
			{
				retVal.x = cam.pixelWidth - halfSize;
			}

			retVal.y = yCenter + (yDif * m);
		}

		return retVal;
	}
}
