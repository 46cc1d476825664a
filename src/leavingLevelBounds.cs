/*
 * Once a Player-tagged collider leaves this trigger, an 8-second countdown runs and prints a
 * warning each frame, and a game-over message prints once it reaches zero.
 */
using UnityEngine;

[System.Serializable]
public class leavingLevelBounds : MonoBehaviour 
{
	public  bool PlayerLeftBounds;
	public  bool timer;
	public  float  time;

	// Use this for initialization
	public virtual void Start () 
	{
	
	}
	public virtual void StartTimer () 
	{
		// This guard stops the calls made every frame from restarting the 8 seconds.
		if(!timer)
		{
			timer = true;
			time = 8;
		}
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		if(PlayerLeftBounds == true)
		{
			StartTimer ();
		}
		
		if (timer == true)
		{
			print ("playerisoutsideboundsGETBACK!");
			time -= Time.deltaTime;
		}

		if(!PlayerLeftBounds)
		{
			timer = false;
		}
		
		if(PlayerLeftBounds == true)
		{
			if(!(time > 0))
			{
				print ("player has been out of the bounds of the level for more than 8 seconds, GAME OVER!");
			}
		}
	}
	public virtual void  OnTriggerExit (Collider other) 
	{
		if (other.transform.tag == "Player")
		{
				PlayerLeftBounds = true;
			
		}
	}
}
