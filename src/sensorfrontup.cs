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
	// Colliders inside this trigger, so an exit clears the flag only when none is left.
	int inside;
	
	public virtual void OnTriggerEnter (Collider other) 
	{
		inside++;
		iz = 1;
	}
	
	public virtual void OnTriggerExit (Collider other) 
	{
		if (--inside > 0)
			return;
		iz = 0;
	}
}
