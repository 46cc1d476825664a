/*
 * Plays the object tagged SplashSound when this splash starts, then the LifeTime coroutine
 * destroys the splash object after secondsAlive seconds.
 */
using UnityEngine;
using System.Collections;

public class OceanSplashMultiplayer : MonoBehaviour {
	
	public int secondsAlive;
	public OceanCollider oc;


	// Use this for initialization
	void Start () {
		
		oc= (OceanCollider)GameObject.FindWithTag("OceanCollider").GetComponent("OceanCollider");
		
		GameObject.FindWithTag("SplashSound").audio.Play();
		
		StartCoroutine(LifeTime(secondsAlive));
		
	}
	
	public IEnumerator LifeTime (int s) {
		
		yield return new WaitForSeconds(s);
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
