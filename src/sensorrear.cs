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
	public virtual void OnTriggerEnter (Collider other) 
	{
		ja = 1;
	}
	
	public virtual void OnTriggerExit (Collider other) 
	{
		ja = 0;
	}
}
