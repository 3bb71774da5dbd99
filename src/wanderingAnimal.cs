/*
 * Drives a NavMeshAgent animal each frame through four behaviours in priority order: fleeing from
 * the player or a yeti, sleeping near a sleeping place of its species, following a pack leader,
 * and wandering to random NavMesh points. OnEnable converts the hour settings to day-timer units
 * and rolls randomised bed and wake times and a leader flag. Start gathers enemies, sleeping
 * places and same-species leaders by scene search. Update advances a day timer that wraps at
 * dayDuration, handles fleeing and stuck detection first, and runs the routine branch only while
 * runningAway is false.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class wanderingAnimal : MonoBehaviour
{
    [Tooltip("Size of area which extends around the position to determine the radius of which wander destinations are sampled.")]
    public float wanderRadius = 15f;
    [Tooltip("Amount of game time between when the animal stops and begins walking to their next wander destination.")]
    public float wanderTime = 8f;
    [Tooltip("Size of area which extends around the position to determine whether the animal will attempt to escape from an 'enemy.'")]
    public float fleeDistance = 20f;
    [Tooltip("Size of area which extends around the position to determine the radius of which flee destinations are sampled.")]
    public float fleeRadius = 40f;
    [Tooltip("The time at which the animal will begin their routine behaviour of sleeping at any available sleeping place.")]
    public float bedTime = 23.5f;
    [Tooltip("The time at which the animal will begin their routine behaviour of waking from their current sleeping place.")]
    public float wakeTime = 6.5f;
    [Tooltip("Whether the animal engages in pack behaviour, where individuals follow nearby 'leaders.'")]
    public bool hasPackBehaviour = true;

    [Tooltip("A list of Unity GameObjects which the animal will try to escape from when within the animal's flee distance.")]
    private List<GameObject> enemies = new List<GameObject>();
    [Tooltip("A list of sleeping place GameObjects which this animal is aware of.")]
    private List<SleepingPlace> sleepingPlaces = new List<SleepingPlace>();
    [Tooltip("A list of animal species objects corresponding to individuals of the same species as this animal.")]
    private List<species> ownSpecies = new List<species>();

    private int speciesTag;
    private species leader;
    /// <summary>
    /// Length of one game day in seconds of Time.deltaTime; bed and wake times become comparable
    /// with dayTimer once OnEnable multiplies the hour values by 60, so 23.5 becomes 1410.
    /// </summary>
    private float dayDuration = 1440;

    // wander
    private float originalSpeed;
    /// <summary>
    /// Copy taken at enable; Update derives the sprint and crouch distances from it, so the scaling
    /// never compounds from frame to frame.
    /// </summary>
    private float originalFleeDistance;
    private float randomWanderTime;
    [Tooltip("A NavMesh agent This animal has - should be attached to the same Unity GameObject as this script.")]
    public NavMeshAgent agent;

    // sleep
    private float randomBedTime;
    private float randomWakeTime;

    // enemy/flee
    public bool runningAway = false;
    //stuck
    public bool standingStill = false;
    /// <summary>
    /// Set by Update once the animal has stayed stuck for more than 1.5 seconds during a flee; the
    /// flee branch then gives up on its current destination.
    /// </summary>
    public bool standingStillLong = false;

    // sleep
    private bool sleepPlaceFound = false;

    // pack
    private bool following = false;
    /// <summary>
    /// Leaders never look for someone to follow, and only leaders are collected into other animals'
    /// ownSpecies lists.
    /// </summary>
    private bool isLeader;
    private bool goingToLeader = false;

    // other
    private Vector3 destination;
    public float dist;
    public bool pathPending;

    // timer
    public float dayTimer = 0;
    /// <summary>
    /// wanderTimer counts toward randomWanderTime; enemyTimer ends a flee after 20 or 25 seconds;
    /// standingTimer, once above zero, runs for 2.5 seconds as a grace period; standingStillTimer
    /// measures how long a stuck animal has not moved.
    /// </summary>
    public float wanderTimer = 0;
    public float enemyTimer = 0;
    public float standingTimer = 0;
    public float standingStillTimer = 0;

    // enemies
    GameObject player;
    GameObject yeti;
    PlayerMovement playerScript;

    private void OnEnable()
    {
        originalSpeed = agent.speed;
        originalFleeDistance = fleeDistance;

        randomWanderTime = RandomWanderTimer(wanderTime, 0.5f);

        if (hasPackBehaviour)
        {
            isLeader = DetermineLeader();
        } else
        {
            isLeader = true;
        }

        // game time in decimal conversion
        bedTime *= 60;
        wakeTime *= 60;
        // set times with random offset
        randomBedTime = RandomSleepTimer(bedTime, 0.1f, dayDuration);
        // Both times are rolled within 10% of the converted value and wrapped into the day. For
        // example, a bed time of 1410 lands between 1269 and 1551, and a roll of 1500 wraps to 60.
        randomWakeTime = RandomSleepTimer(wakeTime, 0.1f, dayDuration);



    }

    // Start is called before the first frame update
    void Start()
    {
        // -------------------- enemy detection ---------------
        player = GameObject.Find("Player");
        // Enemies are looked up by object name, and a missing object is simply left out of the
        // list.
        if (!ReferenceEquals(player, null))
        {
            enemies.Add(player);
            playerScript = player.GetComponent<PlayerMovement>();
        }
        yeti = GameObject.Find("Yeti");
        if (!ReferenceEquals(yeti, null))
        {
            enemies.Add(yeti);
        }

        // -------------------- find sleeping places ---------------
        speciesTag = this.gameObject.GetComponent<species>().speciesTag;
        SleepingPlace[] foundSleepingPlaces = FindObjectsOfType<SleepingPlace>();
        foreach (SleepingPlace sleepingPlace in foundSleepingPlaces)
        {
            if (sleepingPlace.speciesTag == speciesTag)
            {
                sleepingPlaces.Add(sleepingPlace);
            }
        }
        // -------------------- find own species -------------
        species[] foundSpecies = FindObjectsOfType<species>();
        // Keeps only same-species animals flagged as leaders as pack targets. Because this reads
        // other animals' isLeader, it relies on their OnEnable having run before this Start.
        foreach (species s in foundSpecies)
        {
            if (s.speciesTag == speciesTag && s.GetComponent<wanderingAnimal>().isLeader)
            {
                ownSpecies.Add(s);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        dayTimer += Time.deltaTime;
        wanderTimer += Time.deltaTime;
        dist = HorizontalDistance(transform.position, destination);
        pathPending = agent.pathPending;

        // reset day time at end of day
        if (dayTimer >= dayDuration)
        {
            // The day wraps to zero rather than carrying over the excess frame time.
            dayTimer = 0;
        }

        // reset standingTimer after a while
        if (standingTimer > 0)
        {
            // While this grace period runs, the flee branch will not flag the animal as standing
            // still, which gives the agent time to start moving toward a new destination.
            standingTimer += Time.deltaTime;
            if (standingTimer > 2.5f)
            {
                standingTimer = 0;
            }
        }

        // Any movement clears the stuck flag, while 1.5 seconds at zero velocity promotes it to
        // standingStillLong.
        if (standingStill)
        {
            if (agent.velocity.magnitude == 0)
            {
                standingStillTimer += Time.deltaTime;
            }
            else
            {
                standingStill = false;
                standingStillTimer = 0;
            }

            if (standingStillTimer > 1.5f)
            {
                standingStillLong = true;
                standingStill = false;
                standingStillTimer = 0;
            }

        }

        // determine whether player is sprinting or crouching to run away faster or slower
        if (!ReferenceEquals(player, null))
        {
            // The flee range follows the player's stance every frame: with the default 20 it is 40
            // while sprinting and 10 while crouching. The yeti is checked against the same range.
            if (playerScript.IsSprinting)
            {
                fleeDistance = originalFleeDistance * 2;
            }
            else if (playerScript.IsCrouching)
            {
                fleeDistance = originalFleeDistance / 2;
            }
            else
            {
                fleeDistance = originalFleeDistance;
            }
        }

        // -------------------- RUNNING AWAY from enemy -----------------------
        foreach (GameObject enemy in enemies)
        {

            // This runs once per enemy, so with both the player and the yeti present, enemyTimer
            // advances twice per frame.
            if (runningAway)
            {
                enemyTimer += Time.deltaTime;
            }

            if (HorizontalDistance(transform.position, enemy.transform.position) < fleeDistance)
            {
                sleepPlaceFound = false;
                following = false;
                if (!runningAway)
                {
                    // A zero result means NavMesh sampling failed; the animal then stays put and
                    // retries on the next frame.
                    destination = RandomPosition(transform.position, fleeRadius, -1);
                    if (destination != Vector3.zero)
                    {
                        agent.SetDestination(destination);
                        agent.speed = originalSpeed * 2;
                        runningAway = true;
                        standingTimer += Time.deltaTime; //small delay before leave, makes smooth running away that doesnt look like floating!!!
                    }
                }
                else
                {
                    // Arriving within 5 units ends the flee, so on the next frame, if an enemy is
                    // still close, a fresh flee point is chosen.
                    if (HorizontalDistance(transform.position, destination) < 5)
                    {
                        runningAway = false;
                        enemyTimer = 0;
                        standingTimer += Time.deltaTime; //smal delay before wandering again
                    } else if (agent.velocity.magnitude == 0 && standingTimer == 0)
                    {
                        // animal is standing still lol
                        standingStill = true;
                    }
                    else if (agent.velocity.magnitude == 0 && standingStillLong)
                    {
                        // animal is STILL standing still lol
                        standingTimer += Time.deltaTime; //smal delay before wandering again
                        // Dropping runningAway after a long stall makes the next frame choose a
                        // new flee point while the enemy is still near.
                        runningAway = false;
                        standingStillLong = false;
                    }
                    else if (standingStillLong == true)
                    {
                        // they managed to get away.... whew
                        standingStillLong = false;
                    }
                }


                if (enemyTimer > 20f)
                {
                    runningAway = false;
                    enemyTimer = 0;
                    standingTimer += Time.deltaTime; //smal delay before wandering again
                }
            }
            else if (HorizontalDistance(transform.position, destination) < 10 && runningAway)
            {
                // With this enemy out of range, the flee ends more loosely, within 10 units of the
                // destination; otherwise the 25-second limit below ends it.
                runningAway = false;
                enemyTimer = 0;
            }

            else if (enemyTimer > 25f)
            {
                runningAway = false;
                enemyTimer = 0;
                standingTimer += Time.deltaTime; //smal delay before wandering agains
            }
        }

        // -------------------- ROUTINE behaviours for animal -----------------------

        if (!runningAway)
        {
            // Undoes the doubled flee speed whenever no flee is active.
            agent.speed = originalSpeed;
            standingStillLong = false;

            // -------------------- SLEEP -----------------------
            if (randomBedTime > randomWakeTime)
            {
                // Here bed time is later than wake time, so the sleep window wraps past the end of
                // the day. For example, with bed at 1400 and wake at 380, the animal sleeps while
                // dayTimer is above 1400 or below 380.
                if (dayTimer > randomBedTime || dayTimer < randomWakeTime)
                {
                    following = false;
                    if (!sleepPlaceFound)
                    {
                        destination = RandomSleepPosition(transform.position, sleepingPlaces);
                        agent.SetDestination(destination);
                        // The wake time is rolled again, for this night; the bed time only once the
                        // animal wakes, so the current night holds. sleepPlaceFound is only set when
                        // the pair keeps the same order; if not, a sleep spot is picked again on the
                        // next frame.
                        randomWakeTime = RandomSleepTimer(wakeTime, 0.1f, dayDuration);
                        if (randomBedTime > randomWakeTime)
                        {
                            sleepPlaceFound = true;
                        }
                    }
                }
                else
                {
                    // The next night's bed time is rolled as the animal wakes.
                    if (sleepPlaceFound)
                    {
                        randomBedTime = RandomSleepTimer(bedTime, 0.1f, dayDuration);
                    }
                    sleepPlaceFound = false;
                }
            }
            else if (randomBedTime < randomWakeTime)
            {
                // Here bed time has wrapped past dayDuration, so with bed at 60 and wake at 390
                // the animal sleeps only between them. Equal times match neither branch, and no
                // sleep happens.
                if (dayTimer > randomBedTime && dayTimer < randomWakeTime)
                {
                    following = false;
                    if (!sleepPlaceFound)
                    {
                        destination = RandomSleepPosition(transform.position, sleepingPlaces);
                        agent.SetDestination(destination);
                        randomWakeTime = RandomSleepTimer(wakeTime, 0.1f, dayDuration);
                        if (randomBedTime < randomWakeTime)
                        {
                            sleepPlaceFound = true;
                        }
                    }
                }
                else
                {
                    // The next night's bed time is rolled as the animal wakes.
                    if (sleepPlaceFound)
                    {
                        randomBedTime = RandomSleepTimer(bedTime, 0.1f, dayDuration);
                    }
                    sleepPlaceFound = false;
                }
            }


            if (!sleepPlaceFound)
            {
                // -------------------- PACK -----------------------
                if (!isLeader && !following)
                {
                    // Takes the first listed leader within 10 units; this distance includes
                    // height, unlike the flee checks.
                    foreach (species s in ownSpecies)
                    {
                        if (Vector3.Distance(transform.position, s.transform.position) < 10f)
                        {
                            leader = s;
                            following = true;
                            goingToLeader = false;
                            break;
                        }
                    }
                }

                if (following)
                {
                    // A new point near the leader is chosen only after the last one is reached
                    // within 2 units, so followers mill around the leader instead of tracking its
                    // exact position. Following stays on until sleep or a flee clears it.
                    if (!goingToLeader)
                    {
                        destination = RandomPackPosition(leader.transform.position);
                        agent.SetDestination(destination);
                        goingToLeader = true;
                    }
                    else if (Vector3.Distance(transform.position, destination) < 2f)
                    {
                        goingToLeader = false;
                    }
                }
                else if (wanderTimer >= randomWanderTime)
                {
                    // -------------------- WANDER -----------------------
                    destination = RandomPosition(transform.position, wanderRadius, -1);
                    // The wander timer resets only after a successful sample, so a failed sample
                    // is retried on the next frame.
                    if (destination != Vector3.zero)
                    {
                        agent.SetDestination(destination);
                        randomWanderTime = RandomWanderTimer(wanderTime, 0.5f);
                        wanderTimer = 0;
                    }
                }
            }
        }
    }

    // -------------------- static methods for other scripts -----------------------

    public static float RandomWanderTimer(float wanderTime, float randomFactor)
    {
        // A uniform pick within randomFactor of wanderTime; for example, 8 with 0.5 gives a value
        // from 4 to 12.
        float lowerBound = wanderTime * (1 - randomFactor);
        float upperBound = wanderTime * (1 + randomFactor);
        return Random.Range(lowerBound, upperBound);
    }

    public static float RandomSleepTimer(float sleepTime, float randomFactor, float dayDuration)
    {
        float randomTime = RandomWanderTimer(sleepTime, randomFactor); // recreating the same function lol
        if (randomTime > dayDuration)
        {
            return randomTime - dayDuration;
        }
        else
        {
            return randomTime;
        }
    }

    public static Vector3 RandomPosition(Vector3 origin, float maxDist, int layerMask)
    {
        // The offset lies inside a sphere of radius maxDist, and zeroing y keeps it horizontal.
        // SamplePosition then looks for the nearest NavMesh point within maxDist in the areas
        // given by layerMask, where -1 takes all areas. A zero vector is returned on failure, and
        // callers test for it.
        Vector3 randomDirection = (Random.insideUnitSphere * maxDist);
        randomDirection.y = 0;
        randomDirection += origin;
        NavMeshHit navHit;
        if (NavMesh.SamplePosition(randomDirection, out navHit, maxDist, layerMask))
        {
            return navHit.position;
        }
        else
        {
            return Vector3.zero;
        }

    }

    /// <summary>
    /// Picks the nearest listed sleeping place by straight-line distance and returns a random point
    /// up to 2 units from it on x and z, at its height. The list must hold at least one place,
    /// since the result is read from the chosen place.
    /// </summary>
    public static Vector3 RandomSleepPosition(Vector3 origin, List<SleepingPlace> sleepingPlaces)
    {
        SleepingPlace minSleepingPlace = null;
        float minDistance = float.PositiveInfinity;
        foreach (SleepingPlace sp in sleepingPlaces)
        {
            float distance = Vector3.Distance(sp.transform.position, origin);
            if (distance < minDistance)
            {
                minSleepingPlace = sp;
                minDistance = distance;
            }
        }
        float tempx = Random.Range(minSleepingPlace.transform.position.x - 2, minSleepingPlace.transform.position.x + 2);
        float tempz = Random.Range(minSleepingPlace.transform.position.z - 2, minSleepingPlace.transform.position.z + 2);
        return new Vector3(tempx, minSleepingPlace.transform.position.y, tempz);
    }

    public static Vector3 RandomPackPosition(Vector3 leaderPosition)
    {
        float tempx = Random.Range(leaderPosition.x - 4, leaderPosition.x + 4);
        float tempz = Random.Range(leaderPosition.z - 4, leaderPosition.z + 4);
        return new Vector3(tempx, leaderPosition.y, tempz);
    }

    public static bool DetermineLeader()
    {
        // True for one third of the 0 to 3 range, so roughly one animal in three becomes a leader.
        if (Random.Range(0.0f, 3.0f) < 1f)
        {
            return true;
        }
        else
        {

            return false;
        }
    }

    public static float HorizontalDistance(Vector3 position1, Vector3 position2)
    {
        // Drops y so that height differences do not count; for example, (0,0,0) and (3,10,4) are 5
        // apart.
        Vector2 point1 = new Vector2(position1.x, position1.z);
        Vector2 point2 = new Vector2(position2.x, position2.z);
        return Vector2.Distance(point1, point2);
    }
}
