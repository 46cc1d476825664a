/*
 * Each frame, this object faces straight down, turned to the airplane's heading.
 */
using UnityEngine;

[System.Serializable]
public class blobshadowfacedownairplane : MonoBehaviour 
{
	public virtual void Update () {
		
		transform.eulerAngles = new Vector3(90, moveairplane.airplaneangley, 0);
		
	}
}
