/*
 * Declares an empty component with no fields or behavior.
 */
using System;
using UnityEngine;


[System.Serializable]
public class GamePlayerProfile : MonoBehaviour {

	public virtual void Main () {
	}
	
}
