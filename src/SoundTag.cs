/*
 * While a collider tagged Player is inside this trigger, its child PlayerSoundController gets this
 * object's materialTag as currentlyPlaying, and leaving resets it to 0.
 */
using UnityEngine;

public class SoundTag : MonoBehaviour
{
    public int materialTag;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponentInChildren<PlayerSoundController>().currentlyPlaying = materialTag;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            other.GetComponentInChildren<PlayerSoundController>().currentlyPlaying = 0;
        }
    }
}
