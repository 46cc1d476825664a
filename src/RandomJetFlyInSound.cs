/*
 * Picks one of four jet fly-in clips at random when the object starts and plays it through the
 * attached audio source.
 */
#region Imports

using UnityEngine;

#endregion

[System.Serializable]
public class RandomJetFlyInSound : MonoBehaviour
{
	public AudioClip JetFlyIn1;
	public AudioClip JetFlyIn2;
	public AudioClip JetFlyIn3;
	public AudioClip JetFlyIn4;


	public void Start()
	{
		//Cast Random number generator 	

		Random.seed = (int)System.DateTime.Now.Ticks;
		// Integer Range excludes its upper bound, so i runs from 1 to 99; for example, 60 falls in
		// the third band and selects JetFlyIn3.
		var i = Random.Range(1, 100);

		if (i <= 25)
			audio.clip = JetFlyIn1;

		if (i > 25 && i <= 50)
			audio.clip = JetFlyIn2;

		if (i > 50 && i <= 75)
			audio.clip = JetFlyIn3;

		if (i > 75 && i <= 100)
			audio.clip = JetFlyIn4;

		audio.Play((ulong)audio.clip.length);
	}


	public void Update()
	{
	}
}
