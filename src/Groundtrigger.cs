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
	/// <summary>
	/// There is one static flag for all instances. Any exit clears it, even while another collider
	/// still overlaps.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other) 
	{
		triggered = 1;
	}
	
	public  virtual void OnTriggerExit (Collider other) 
	{
		triggered = 0;
	}
}
