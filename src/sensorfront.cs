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
	
	public  virtual void OnTriggerEnter(Collider other)
	{
		iy = 1;
		test = 1;
	}
	public virtual void OnTriggerExit(Collider other)
	{
		iy = 0;
		test = 0;
	}
}
