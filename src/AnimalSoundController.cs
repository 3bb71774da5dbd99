/*
 * Ties a sound to the movement of the parent NavMeshAgent. Below 10% of the agent's starting speed
 * the sound pauses; otherwise its pitch equals that speed fraction, so at half speed it plays at
 * pitch 0.5.
 */
using UnityEngine;
using UnityEngine.AI;

public class AnimalSoundController : MonoBehaviour
{
    NavMeshAgent agent;
    AudioSource source;
    float origSpeed;
    bool paused;


    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponentInParent<NavMeshAgent>();
        source = GetComponent<AudioSource>();
      
        origSpeed = agent.speed;
    }

    // Update is called once per frame
    void Update()
    {
        float speedPercent = agent.velocity.magnitude / origSpeed;

        if (speedPercent < 0.1f)
        {
            source.Pause();
            paused = true;

        }
        else
        {
            // The paused flag limits UnPause to the first moving frame after a stop.
            if (paused) 
            {
                source.UnPause();
                paused = false;
            }
            
            
    
            source.pitch = speedPercent;
        }
    }
}
