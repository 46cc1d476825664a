/*
 * Draws a speed dial and rotates the needle texture around the dial's centre by an angle taken
 * from moveairplane.speed.
 */
using UnityEngine;

[System.Serializable]
public class guitacho : MonoBehaviour 
{
	public  GUISkin mainskin;
	public  Texture2D needleTexture;
	public  Texture tacho_texture;

	public virtual void  OnGUI () 
	{
		GUI.skin = mainskin;
		
		GUI.Label(new Rect(Screen.width / 2 - 144, Screen.height - 144, 128, 128), tacho_texture);
	
		Matrix4x4 matrixBackup = GUI.matrix;
		// A speed of 0 gives -128 degrees, 400 gives 0 and 800 gives +128.
		float tilt = -128 + moveairplane.speed * 0.32f;
		Vector2 pivot = new Vector2(Screen.width / 2 - 144 + 128/2, Screen.height - 144 + 128/2);
		GUIUtility.RotateAroundPivot(tilt, pivot);
	
		Rect fgCoords = new Rect(Screen.width / 2 - 144, Screen.height - 144, 128, 128);

		GUI.DrawTexture(fgCoords, needleTexture, ScaleMode.ScaleToFit);
	
		GUI.matrix = matrixBackup;
	}
}
