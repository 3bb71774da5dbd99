using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


/// <summary>
/// Runs the yeti's daily schedule of sleep, drink, walk and farm, and it flees when the player
/// comes within fleeDistance.
/// </summary>
public class YetiController : MonoBehaviour
{
    /// <summary>
    /// One game day is 1440 timer seconds, so one scheduled "minute" passes per real second.
    /// </summary>
    private float dayDuration = 1440; // Day duration in minutes basically
    private float fleeDistance = 70f;
    private float fleeRadius = 80f;
    public float bedTime = 23; // Bed time of the yeti before a random offset is added (in hours, player day cycle is one hour)
    public float wakeTime = 6; // Wake time of the yeti before a random offset is added (in hours, player day cycle is one hour)
    public float walkTime = 13; // Time when the yeti walks during the day
    public float farmTime = 18.5f; // Time when the yeti farms during the day
    private float wanderTime = 8; // Wander times of the yeti

    public float dayTimer; // Timer to continuously measure the day
    public float wanderTimer; // Timer used to see if the yeti wandered for long enough
    public float standingTimer; // Timer to hold a couple of seconds if the yeti is fleeing and couldn't get away
    public float enemyTimer; // Timer to let the yeti run away for a certain amount of time before cooling down

    private List<YetiPlaces> sleepingPlaces = new List<YetiPlaces>(); // List of all sleeping areas of the yeti
    private List<YetiPlaces> drinkPlaces = new List<YetiPlaces>(); // List of all drinking areas of the yeti
    private List<YetiPlaces> walkPlaces = new List<YetiPlaces>(); // List of all walking areas of the yeti
    private List<YetiPlaces> farmPlaces = new List<YetiPlaces>(); // List of all farm areas of the yeti
    public List<Vector3> playerSpotted = new List<Vector3>(); // List of all player positions where player is spotter

    private float enemyTime = 25; // Enemy time of the yeti

    public Vector3 destination;
    public Vector3 fleeDest;
    private NavMeshHit navHit;
    public NavMeshAgent agent;
    private float randomBedTime; // Bed time of the yeti for a given day
    private float randomWakeTime; // Wake time of the yeti for a given day
    private float randomWalkTime; // Time of the yeti to walk around
    private float randomFarmTime; // Time of the yeti to farm
    private float randomWanderTime; // Wander time of the yeti

    private GameObject player;
    private PlayerMovement playerScript;
    private int speciesTag;
    private float originalSpeed;
    private float originalFleeDistance;

    // For logic
    public bool sleepPlaceFound; // Bool to determine if a sleep destination was given to the yeti
    public bool drinkPlaceFound; // Bool to determine if a drink destination was given to the yeti
    public bool walkPlaceFound; // Bool to determine if a walk destination was given to the yeti
    public bool farmPlaceFound; // Bool to determine if a farm destination was given to the yeti
    public bool runningAway; // Bool to determine if the yeti is running away (to a player spotted place)
    public bool wanderingAround; // Bool to determine if the yeti is wandering around in general area
    public bool wanderDestinationFound; // Bool to determine if a wander destination was reached
    public bool playerIsNear; // Bool to determine if a player is near

    // For easier debugging
    public float distanceToFleeDest;
    public float velocity;
    private string locateDest;



    /// <summary>
    /// The hour fields are multiplied by 60 each time this runs, so enabling the object a second
    /// time scales them again.
    /// </summary>
    private void OnEnable()
    {
        originalSpeed = agent.speed;
        originalFleeDistance = fleeDistance;
        bedTime *= 60;
        wakeTime *= 60;
        walkTime *= 60;
        farmTime *= 60;
        // Each time gets a spread of ±5% of the day: 23 h becomes 1380 ± 72.
        randomBedTime = RandomTime(bedTime, 0.05f, dayDuration);
        randomWakeTime = RandomTime(wakeTime, 0.05f, dayDuration);
        randomWalkTime = RandomTime(walkTime, 0.05f, dayDuration);
        randomFarmTime = RandomTime(farmTime, 0.05f, dayDuration);
        // Wander time is 8 ± 7.2 seconds, so it can be as short as 0.8 s.
        randomWanderTime = RandomTime(wanderTime, 0.005f, dayDuration);
        speciesTag = gameObject.GetComponent<species>().speciesTag;

    }

    private void Start()
    {
        // Getting the player
        player = GameObject.Find("Player");
        if (player != null)
        {
            playerScript = player.GetComponent<PlayerMovement>();
        }
        // Getting all yeti place objects of the yeti
        YetiPlaces[] yetiPlaces = FindObjectsOfType<YetiPlaces>();
        foreach (var place in yetiPlaces)
        {
            // placeTag values: 0 is sleep, 1 is drink, 2 is walk, 3 is farm; any other value is
            // ignored.
            if (place.placeTag == 0)
            {
                sleepingPlaces.Add(place);
            }
            else if (place.placeTag == 1)
            {
                drinkPlaces.Add(place);
            }
            else if (place.placeTag == 2)
            {
                walkPlaces.Add(place);
            }
            else if (place.placeTag == 3)
            {
                farmPlaces.Add(place);
            }
        }
    }

    void Update()
    {
        // The daily routines
        dayTimer += Time.deltaTime;
        velocity = agent.velocity.magnitude;
        if (wanderingAround)
        {
            wanderTimer += Time.deltaTime;
        }
        // Once started, the standing timer counts up to 2 seconds and then returns to 0, which
        // allows the stuck check to fire again.
        if (standingTimer > 0)
        {
            standingTimer += Time.deltaTime;
            if (standingTimer > 2) { standingTimer = 0; }
        }

        // At the start of each new day the schedule gets new random times, but the wander time is
        // not re-rolled.
        if (dayTimer >= dayDuration)
        {
            dayTimer = 0;
            randomBedTime = RandomTime(bedTime, 0.05f, dayDuration);
            randomWakeTime = RandomTime(wakeTime, 0.05f, dayDuration);
            randomWalkTime = RandomTime(walkTime, 0.05f, dayDuration);
            randomFarmTime = RandomTime(farmTime, 0.05f, dayDuration);
        }

        // Player tracking and fleeing behaviour
        if (player != null)
        {
            // Setting flee distance based on player behaviour
            if (playerScript.IsSprinting)
            {
                // Sprinting makes the yeti notice the player from 3x as far away (210), and
                // crouching shrinks that to 1/3 (about 23).
                fleeDistance = originalFleeDistance * 3;
            }
            else if (playerScript.IsCrouching)
            {
                fleeDistance = originalFleeDistance / 3;
            }
            else
            {
                fleeDistance = originalFleeDistance;
            }

            if (runningAway)
            {
                distanceToFleeDest = HorizontalDistance(transform.position, fleeDest);
                enemyTimer += Time.deltaTime;
                // The nearer the player is, the faster the yeti flees: 8x, 6x, 4x or 3x its base
                // speed.
                if (HorizontalDistance(transform.position, player.transform.position) < fleeDistance / 6)
                {
                    agent.speed = originalSpeed * 8;
                }
                else if (HorizontalDistance(transform.position, player.transform.position) < fleeDistance / 4)
                {
                    agent.speed = originalSpeed * 6;
                }
                else if (HorizontalDistance(transform.position, player.transform.position) < fleeDistance / 2)
                {
                    agent.speed = originalSpeed * 4;
                }
                else
                {
                    agent.speed = originalSpeed * 3;
                }
            }
            if (HorizontalDistance(transform.position, player.transform.position) < fleeDistance)
            {
                // Setting bools
                playerIsNear = true;
                sleepPlaceFound = false;
                drinkPlaceFound = false;
                walkPlaceFound = false;
                farmPlaceFound = false;
                wanderingAround = false;
                wanderDestinationFound = false;
                wanderTimer = 0;
                if (!runningAway)
                {
                    // A flee target is picked only at the start of a flight, so the yeti does not
                    // re-path on every frame while the player stays near.
                    fleeDest = RandomFleeingPlace(player.transform.position, transform.position, fleeRadius);
                    if (YetiDestination(fleeDest, agent, out navHit))
                    {
                        agent.speed = originalSpeed * 3;
                        runningAway = true;
                        // The snapped NavMesh point is stored so the arrival check measures
                        // against a point the yeti can reach.
                        fleeDest = navHit.position;
                        // Remembered positions make later schedule and wander targets near them
                        // get pushed away.
                        playerSpotted.Add(player.transform.position);
                        locateDest = "Destination set";
                    }
                    else
                    {
                        locateDest = "Can't set destination";
                    }
                }
                // Check if at destination
                else if (HorizontalDistance(transform.position, fleeDest) < 10)
                {
                    runningAway = false;
                }
                // Check if can't get away, so stop running
                else if (agent.velocity.magnitude == 0 && standingTimer == 0)
                {  // Only when no standing timer is running yet
                    runningAway = false;
                    enemyTimer = 0;
                    standingTimer += Time.deltaTime;
                }
                else if (enemyTimer > enemyTime)
                {
                    runningAway = false;
                    enemyTimer = 0;
                    standingTimer += Time.deltaTime;
                }
                
            }
            else if (HorizontalDistance(transform.position, fleeDest) < 10)
            {
                runningAway = false;
                enemyTimer = 0;
            }
            else if (enemyTimer > enemyTime)
            {
                runningAway = false; // Stop fleeing
                enemyTimer = 0; // Reset enemy timer
                standingTimer += Time.deltaTime; // Short pause so that a yeti against a wall doesn't keep running into it
            }
            else
            {
                playerIsNear = false;
            }
        }

        // Any time the yeti is not fleeing, its base speed is restored and the schedule chooses a
        // target.
        if (!runningAway)
        {
            agent.speed = originalSpeed;
            enemyTimer = 0;
            // Yeti's daily schedule
            if ((randomBedTime > randomWakeTime && (dayTimer >= randomBedTime || dayTimer < randomWakeTime)) || (randomBedTime < randomWakeTime && (dayTimer >= randomBedTime && dayTimer < randomWakeTime)))
            {
                farmPlaceFound = false;
                // Sleeping
                if (!sleepPlaceFound)
                {
                    // Finding random sleeping destination and moving there
                    destination = RandomYetiPlace(sleepingPlaces, playerSpotted);
                    // The found flag is set only on success, so a failed sample is tried again on
                    // the next frame.
                    if (YetiDestination(destination, agent, out navHit))
                    {
                        sleepPlaceFound = true;
                    }
                }
            }
            else if (dayTimer >= randomWakeTime && dayTimer < randomWalkTime)
            {
                sleepPlaceFound = false;
                // Drinking
                if (!drinkPlaceFound)
                {
                    wanderingAround = false;
                    wanderDestinationFound = false;
                    destination = RandomYetiPlace(drinkPlaces, playerSpotted);
                    if (YetiDestination(destination, agent, out navHit))
                    {
                        drinkPlaceFound = true;
                        destination = navHit.position;
                    }
                }
                else if (HorizontalDistance(transform.position, destination) < 2)
                {
                    // Wandering starts once the yeti is within 2 units of the place it chose.
                    wanderingAround = true;
                }
                // Wandering around
                if (wanderingAround && !wanderDestinationFound)
                {
                    // A new wander point is picked only after waiting randomWanderTime at the
                    // previous one.
                    if (wanderTimer >= randomWanderTime)
                    {
                        destination = RandomWanderPlace(transform.position, 50, playerSpotted);
                        if (YetiDestination(destination, agent, out navHit))
                        {
                            wanderTimer = 0;
                            randomWanderTime = RandomTime(wanderTime, 0.005f, dayDuration);
                            wanderDestinationFound = true;
                        }
                    }
                }
                else if (wanderingAround && wanderDestinationFound && HorizontalDistance(transform.position, destination) < 5)
                {
                    wanderDestinationFound = false;
                }
            }
            else if (dayTimer >= randomWalkTime && dayTimer < randomFarmTime)
            {
                drinkPlaceFound = false;
                sleepPlaceFound = false;
                // Walking
                if (!walkPlaceFound)
                {
                    wanderingAround = false;
                    wanderDestinationFound = false;
                    destination = RandomYetiPlace(walkPlaces, playerSpotted);
                    if (YetiDestination(destination, agent, out navHit))
                    {
                        walkPlaceFound = true;
                        destination = navHit.position;
                    }
                }
                else if (HorizontalDistance(transform.position, destination) < 2)
                {
                    wanderingAround = true;
                }

                // Wandering around
                if (wanderingAround && !wanderDestinationFound)
                {
                    if (wanderTimer >= randomWanderTime)
                    {
                        destination = RandomWanderPlace(transform.position, 150, playerSpotted);
                        if (YetiDestination(destination, agent, out navHit))
                        {
                            wanderTimer = 0;
                            randomWanderTime = RandomTime(wanderTime, 0.005f, dayDuration);
                            wanderDestinationFound = true;
                        }
                    }
                }
                else if (wanderingAround && wanderDestinationFound && HorizontalDistance(transform.position, destination) < 5)
                {
                    wanderDestinationFound = false;
                }
            }
            else if ((dayTimer >= randomFarmTime && dayTimer < randomBedTime) || (randomBedTime < randomFarmTime) && (dayTimer >= randomFarmTime || dayTimer < randomBedTime))
            {
                walkPlaceFound = false;
                sleepPlaceFound = false;
                // Farming
                if (!farmPlaceFound)
                {
                    wanderingAround = false;
                    wanderDestinationFound = false;
                    destination = RandomYetiPlace(farmPlaces, playerSpotted);
                    if (YetiDestination(destination, agent, out navHit))
                    {
                        farmPlaceFound = true;
                        destination = navHit.position;
                    }
                }
                else if (HorizontalDistance(transform.position, destination) < 2)
                {
                    wanderingAround = true;
                }

                // Wandering around
                if (wanderingAround && !wanderDestinationFound)
                {
                    if (wanderTimer >= randomWanderTime)
                    {
                        destination = RandomWanderPlace(transform.position, 80, playerSpotted);
                        if (YetiDestination(destination, agent, out navHit))
                        {
                            wanderTimer = 0;
                            randomWanderTime = RandomTime(wanderTime, 0.005f, dayDuration);
                            wanderDestinationFound = true;
                        }
                    }
                }
                else if (wanderingAround && wanderDestinationFound && HorizontalDistance(transform.position, destination) < 5)
                {
                    wanderDestinationFound = false;
                }
            }
        }
    }


    // METHOD TO SET DESTINATION IF DICE ROLL DECIDES OR LOGIC DECIDES
    public static bool YetiDestination(Vector3 dest, NavMeshAgent agent, out NavMeshHit navHit)
    {
        // Checking for close areas
        if (NavMesh.SamplePosition(dest, out navHit, 5f, NavMesh.AllAreas))
        {
            agent.SetDestination(navHit.position);
            return true;
        }
        // Checking for areas further away
        if (NavMesh.SamplePosition(dest, out navHit, 50f, NavMesh.AllAreas))
        {
            agent.SetDestination(navHit.position);
            return true;
        }
        else
        {
            return false;
        }

    }


    // FUNCTION FOR RANDOM YETI PLACES
    public static Vector3 RandomYetiPlace(List<YetiPlaces> yetiPlaces, List<Vector3> playerPlaces)
    {
        // Choosing a random place to go to
        int randomNum = UnityEngine.Random.Range(0, yetiPlaces.Count);
        YetiPlaces Destination = yetiPlaces[randomNum];

        // Check if gotten place is easily spottable by player so that the Yeti spooks a bit by yeeting away from village
        foreach (Vector3 playerPlace in playerPlaces)
        {
            // The first remembered player spot within 50 units replaces the place with a point 120
            // units away from that spot.
            if (HorizontalDistance(playerPlace, Destination.transform.position) < 50)
            {
                return RandomFleeingPlace(playerPlace, Destination.transform.position, 120);
            }
        }

        // Return chosen place
        return Destination.transform.position;
    }


  
  // FUNCTION FOR WHEN YETI IS FLEEING
  public static Vector3 RandomFleeingPlace(Vector3 playerPosition, Vector3 origin, float radius)
  {
    // Getting directional vector of yeti
    Vector3 directionalVector = origin - playerPosition;

    // Getting the magnitude of the vector
    float magnitudeOfVector = Vector3.Distance(origin, playerPosition);

    // Normalize directional vector and multiply it by flee radius to get the general destination of a yeti
    Vector3 generalDestination = (directionalVector / magnitudeOfVector) * radius;

    // Having a destination with a radius for more random behavior
    float x = UnityEngine.Random.Range(generalDestination.x - radius / 2, generalDestination.x + radius / 2);
    float z = UnityEngine.Random.Range(generalDestination.z - radius / 2, generalDestination.z + radius / 2);
    Vector3 randDirection = new Vector3(x, generalDestination.y, z);
    randDirection += origin;

    return randDirection;
  }

    public static Vector3 RandomWanderPlace(Vector3 origin, float radius, List<Vector3> playerPlaces)
    {
        // The y component is zeroed, so the real offset can fall short of radius.
        Vector3 randDirection = UnityEngine.Random.insideUnitSphere * radius;
        randDirection.y = 0;
        randDirection += origin;
        // Check if gotten place is easily spottable by player so that the Yeti spooks a bit by yeeting away from village
        foreach (Vector3 playerPlace in playerPlaces)
        {
            if (HorizontalDistance(playerPlace, randDirection) < 50)
            {
                return RandomFleeingPlace(playerPlace, randDirection, 120);
            }
        }
        return randDirection;
    }
    
    /// <summary>
    /// The distance on the XZ plane; height is ignored.
    /// </summary>
    public static float HorizontalDistance(Vector3 position1, Vector3 position2)
    {
        Vector2 position1Horizontal = new Vector2(position1.x, position1.z);
        Vector2 position2Horizontal = new Vector2(position2.x, position2.z);

        return Vector2.Distance(position1Horizontal, position2Horizontal);
    }

    /// <summary>
    /// Picks a time within ±randomFactor*dayDuration of time and wraps it into the range 0 to
    /// dayDuration; for example, -10 becomes 1430.
    /// </summary>
    public static float RandomTime(float time, float randomFactor, float dayDuration) // Include min and max values factor
    {
        float listMin = time - (randomFactor * dayDuration);
        float listMax = time + (randomFactor * dayDuration);

        float returnNum = UnityEngine.Random.Range(listMin, listMax);
        if (returnNum < 0)
        {
            returnNum += dayDuration;
        }
        else if (returnNum > dayDuration)
        {
            returnNum -= dayDuration;
        }
        return returnNum;
    }
}
