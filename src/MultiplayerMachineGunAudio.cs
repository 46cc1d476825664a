/*
 * Loops a machine-gun clip while pv.firingbullets is true, restarting it just before the end and
 * raising the pitch while it plays.
 */
using System;
using UnityEngine;

[Serializable]
public class MultiplayerMachineGunAudio : MonoBehaviour
{
    public AudioSource mySound;
    public float timer = 0;
    public MultiplayerPlayerVehicle pv;
    public float clipLength;

    // Use this for initialization
    void Start()
    {
        // Restarts 0.2 s early, so a 1.0 s clip restarts when timer reaches 0.8.
        clipLength = mySound.clip.length - .2f;
    }

    // Update is called once per frame
    void Update()
    {
        if (pv.firingbullets == true)
        {
            if (audio.isPlaying)
            {
                timer = timer + Time.deltaTime;
                // Pitch climbs 0.05 per second of play and drops back to 1 at each restart.
                audio.pitch = audio.pitch + .05f * Time.deltaTime;
            }
            if (!audio.isPlaying)
            {
                mySound.audio.Play();
                timer = 0;
                audio.pitch = 1;
            }
            if (timer >= clipLength)
            {
                mySound.audio.Play();
                timer = 0;
                audio.pitch = 1;
            }
        }
    }
}
