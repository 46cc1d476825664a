using UnityEngine;

[System.Serializable]
public class groundtrigger : MonoBehaviour 
{
	[System.NonSerialized]
	public static  int  triggered;
	
	static groundtrigger()
	{
		triggered = 0;
	}
	// Colliders inside this trigger, so an exit clears the flag only when none is left.
	int inside;
	
	/// <summary>
	/// There is one static flag for all instances.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other) 
	{
		inside++;
		triggered = 1;
	}
	
	public  virtual void OnTriggerExit (Collider other) 
	{
		if (--inside > 0)
			return;
		triggered = 0;
	}
}
