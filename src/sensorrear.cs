using UnityEngine;

[System.Serializable]
public class sensorrear : MonoBehaviour 
{
	[System.NonSerialized]
	public static  int  ja;
	
	static sensorrear()
	{
		ja = 0;
	}
	// Colliders inside this trigger, so an exit clears the flag only when none is left.
	int inside;
	
	public virtual void OnTriggerEnter (Collider other) 
	{
		inside++;
		ja = 1;
	}
	
	public virtual void OnTriggerExit (Collider other) 
	{
		if (--inside > 0)
			return;
		ja = 0;
	}
}
