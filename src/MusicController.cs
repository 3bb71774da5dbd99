using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks a random track for the player's map area, fades it over its last 20 seconds and quiets it
/// near the speaker point.
/// </summary>
public class MusicController : MonoBehaviour
{
    private List<AudioClip>[] musicList = new List<AudioClip>[5];
    public List<AudioClip> beginnerMusic;
    public List<AudioClip> mountainMusic;
    public List<AudioClip> mythicalForestMusic;
    public List<AudioClip> desertMusic;
    public List<AudioClip> jungleMusic;
    AudioSource source;
    Transform playerTransform;
    public float trackTime;
    public float time;
    public int currentArea;
    public int calculatedArea;
    public Vector3 location;
    public Vector3 speaker;
    public float dist;
    float origVolume;
    float currentVolume;

    void Start()
    {
        source = GetComponent<AudioSource>();
        playerTransform = GetComponentInParent<Transform>();
        // The starting clip always comes from the beginner list; an empty list makes Random.Range
        // return 0 and the index throws.
        source.clip = RandomMusicSelection(beginnerMusic);
        //had to add this to tell the audio clip to play when there is not another audio track playing as well
        source.ignoreListenerPause = true;
        trackTime = source.clip.length;
        origVolume = source.volume;
        currentVolume = source.volume;
        source.Play();
        //We begin at 0, which is the beginner area
        currentArea = 0;
        //putting the list of Lists into an array so that there is less traffic when looking for the list in the next part
        musicList[0] = beginnerMusic;
        musicList[1] = mountainMusic;
        musicList[2] = mythicalForestMusic;
        musicList[3] = desertMusic;
        musicList[4] = jungleMusic;
        // Fixed world point used below for muting the music near it.
        speaker = new Vector3(1062, 98, 936);
    }


    void Update()
    {
        location = playerTransform.position;
        time += Time.deltaTime;
        //The last 20 seconds of the song should have the song fade out
        if(time + 20 >= trackTime)
        {
            // Volume drops by origVolume/20 per second, so a 1.0 volume reaches 0 after 20 seconds
            // of fading.
            source.volume = currentVolume - (origVolume / 20) * Time.deltaTime;
            currentVolume = source.volume;
        }
        //when a track has reached the end, pick a new random track in the list referenced by current area
        if (time >= trackTime)
        {
            // Uses the area recorded last frame, so an area change only affects the next pick.
            source.clip = RandomMusicSelection(musicList[currentArea]);
            source.Play();
            // Volume must be restored here, otherwise the new track would keep the faded level.
            source.volume = origVolume;
            currentVolume = source.volume;
            trackTime = source.clip.length;
            time = 0;
        }
        calculatedArea = GetArea(playerTransform);
        //if the calculated area is -1, the player is on thr outer part of the map and not in an area
        //as such, the music does not need to change except for when it is supposed to transition to the boss area
        if(calculatedArea != -1)
        {
            //if there are less than 100 and greater than 20 seconds in the song and the player has changed areas
            //start the fade process a little early, but only if there is more than 20 seconds left
            if(trackTime-time < 100 && trackTime - time >= 20 && currentArea != calculatedArea)
            {
                // Jumping time forward to 20 seconds before the end starts the fade now, so a 180
                // s track at 100 s switches after 20 more seconds.
                time = trackTime - 20;
            }
            currentArea = calculatedArea;
        }
        dist = Vector3.Distance(speaker, playerTransform.position);
        //at roughly 4 meters distance from the pedestal, mute the music
        if(dist < 4)
        {
            source.volume = 0;
        }
        //between 4 and 10 meters from the pedestal, fade the music with the distance
        else if(dist < 10)
        {
            // Linear ramp from 0 at 4 m to full at 10 m, e.g. 7 m gives half of currentVolume.
            source.volume = (dist-4)/6 * currentVolume;
        }
        else
        {
            source.volume = currentVolume;
        }
    }
    /// <summary>
    /// Upper bound of Random.Range with ints is exclusive, so every index from 0 to Count-1 can be
    /// chosen.
    /// </summary>
    public static AudioClip RandomMusicSelection(List<AudioClip> musicList)
    {
        int selector = Random.Range(0, musicList.Count);
        return musicList[selector];
    }
    //Returns what area the player is in based on its location. If the player is outside of the main loop, it returns -1
    //This means that the area was not changed, as a return value of -1 is specificly a special outlier
    public static int GetArea(Transform player)
    {
        //coordinates of the town square, area 0
        if (player.position.x >= 832 && player.position.x < 1420 && player.position.z >= 580 && player.position.z < 1418)
        {
            // Checks run in order, so the first matching rectangle wins where ranges overlap.
            return 0;
        }
        //coordinates of the Mountain area
        else if (((player.position.x < 832 && player.position.z >= 700 && player.position.z < 1418) || (player.position.x < 1120 && player.position.z >= 1418)))
        {
            return 1;
        }
        //coordinates of the Mythical Forest area
        else if (player.position.x < 832 && player.position.z < 700)
        {
            return 2;
        }
        //coordinates of the desert area
        else if (((player.position.x >= 832 && player.position.z < 580) || (player.position.x >= 1420 && player.position.z < 1040)))
        {
            return 3;
        }
        //coordinates of the jungle area
        else if ((player.position.x >= 1420 && player.position.z >= 1040) || (player.position.x >= 1120 && player.position.z >= 1418))
        {
            return 4;
        }
        //if the player is in neither of those locations, the special -1 is returned
        else
        {
            // Reached for points not caught by any branch, such as x < 832 with z >= 1418 and x >=
            // 1120.
            return -1;
        }
    }
}
