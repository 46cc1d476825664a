using UnityEngine;

[System.Serializable]
public class sensorfrontup : MonoBehaviour 
{
	[System.NonSerialized]
	public static  int iz;

	static sensorfrontup()
	{
		iz = 0;
	}
	public virtual void OnTriggerEnter (Collider other) 
	{
		iz = 1;
	}
	
	public virtual void OnTriggerExit (Collider other) 
	{
		iz = 0;
	}
}
