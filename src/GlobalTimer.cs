/*
 * Advances a float timer by frame time. It counts up and sets timerMaxed once timer reaches
 * timerMax, or counts down from timerMax when countdown is set.
 */
using System;
using UnityEngine;


[System.Serializable]
public class GlobalTimer : MonoBehaviour {

	public bool countdown;
	public float timer;
	public float timerMax = 3f;
	public bool timerMaxed;
	
	public virtual void Update () {
		if (!countdown) {
			timer = timer + Time.deltaTime ;
			if (timer >= timerMax) {
				Debug.Log("timerMax reached !");
				timerMaxed = true ;
			}
		}
		if (countdown) {
			timer = timer - Time.deltaTime ;
			if (timer < 0) Debug.Log("timer Zero reached !");
		}
	}
	
	public virtual void Start () {
		if (countdown) timer = timerMax ;
	}
	
	public virtual void Main () {
	}
	
}
