/*
 * Plays one randomly chosen clip from clips on start; the array needs at least one entry.
 */
#region Imports

using UnityEngine;

#endregion

[System.Serializable]
public class RandomRocketSound : MonoBehaviour
{
	public AudioClip[] clips;

	public void Start()
	{
		audio.clip = clips[Random.Range(0, clips.Length)];
		audio.Play();
	}

	public void Update()
	{
	}
}
