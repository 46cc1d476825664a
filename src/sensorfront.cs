using UnityEngine;

[System.Serializable]
public class sensorfront : MonoBehaviour 
{
	[System.NonSerialized]
	public static  int  iy;
	/// <summary>
	/// A per-instance mirror of iy.
	/// </summary>
	public  int  test;
	
	static sensorfront()
	{
		iy = 0;
	}
	
	// Colliders inside this trigger, so an exit clears the flag only when none is left.
	int inside;
	
	public  virtual void OnTriggerEnter(Collider other)
	{
		inside++;
		iy = 1;
		test = 1;
	}
	public virtual void OnTriggerExit(Collider other)
	{
		if (--inside > 0)
			return;
		iy = 0;
		test = 0;
	}
}
