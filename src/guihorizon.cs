/*
 * Draws an artificial-horizon gauge: the foreground strip is rotated by the plane's roll and
 * shifted by its pitch inside a clipped group, then the background image is drawn over it.
 */
using UnityEngine;

[System.Serializable]
public class guihorizon : MonoBehaviour 
{
	public  GUISkin mainskin;
	public  Texture2D bgImage;
	public  Texture2D fgImage;
	public  int  pitch;
	public  float  tilt;

	public virtual void  OnGUI () 
	{
		GUI.skin = mainskin;
	
		// Angles of 180 and above are shifted down by 360: x=10 gives -220, and x=350 gives -200.
		if(moveairplane.rotationx<180)
			pitch = -210 - moveairplane.rotationx;
		else
			pitch = -210 - moveairplane.rotationx+360;
		
        tilt = moveairplane.rotationz;
       
        GUI.BeginGroup(new Rect(Screen.width / 2 - 304, Screen.height - 144, 128, 128));

        GUI.BeginGroup(new Rect(22, 19, 84, 92));
       
        Matrix4x4 matrixBackup = GUI.matrix;
        Vector2 pivot = new Vector2(42, 45);
        GUIUtility.RotateAroundPivot(tilt, pivot);
       
        Rect fgCoords = new Rect(0, pitch, 84, 512);
        GUI.DrawTexture(fgCoords, fgImage, ScaleMode.ScaleToFit);
       
        GUI.matrix = matrixBackup;
        GUI.EndGroup();
       
        GUI.Label(new Rect(0, 0, 128, 128), bgImage);
        GUI.EndGroup();

    }
}
