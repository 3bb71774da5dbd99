/*
 * Plays a clip whose pitch follows how fast the player moves, and pauses it when the player is
 * nearly still or off the ground. The clip is chosen by the currentlyPlaying index into sounds.
 * When that index changes, the new clip is swapped in and started on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerSoundController : MonoBehaviour
{
    public List<AudioClip> sounds;

    private CharacterController control;
    private PlayerMovement pm;
    private AudioSource source;
    private float origSpeed;
    private Vector3 vel;
    public bool paused;
    private float speed;

    private float origVolume;

    public int currentlyPlaying;

    void Start()
    {
        control = GetComponentInParent<CharacterController>();
        pm = GetComponentInParent<PlayerMovement>();
        source = GetComponent<AudioSource>();
        // The baseline speed is captured once here. Pitch is the current speed divided by it, so 8
        // units per second against 4 gives pitch 2.
        origSpeed = pm.speed;
        source.clip = sounds[currentlyPlaying];
        source.Play();
        origVolume = source.volume;
    }

    // Update is called once per frame
    void Update()
    {
        // Sums the intended horizontal velocity and the controller's actual velocity.
        vel = pm.HorizontalVelocity + control.velocity;
        speed = vel.magnitude;
        float ratio = speed / origSpeed;
        source.pitch = ratio;
        if (sounds[currentlyPlaying] != source.clip)
        {
            source.clip = sounds[currentlyPlaying];
            source.Play();
        }
        if (currentlyPlaying == 2)
        {
            source.volume = 1;
        } else
        {
            source.volume = origVolume;
        }
        // Anything below 5% of the baseline speed counts as standing still.
        if (ratio < 0.05)
        {
            if (!paused)
            {
                source.Pause();
                paused = true;
                return;
            }
        }
        else if (!pm.IsGrounded)
        {
            if (!paused)
            {
                source.Pause();
                paused = true;
                return;
            }
        }
        else if (paused)
        {
            source.UnPause();
            paused = false;
        }
    }
}
