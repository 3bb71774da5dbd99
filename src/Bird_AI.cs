using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flies along upward arcs between nests found within searchRadius and idles at each nest for a
/// random time.
/// </summary>
public class Bird_AI : MonoBehaviour
{
    public float speed;
    public float minIdleTime;
    public float maxIdleTime;
    public float searchRadius;

    private Animator thisAnimator;
    private Vector3 prevNest;
    private Vector3 nextNest;
    private Vector3 curTarget;
    private float percentageOfFlight;
    private float idleTime;

    // Start is called before the first frame update
    void Start()
    {
        thisAnimator = GetComponent<Animator>();
        prevNest = transform.position;
        nextNest = transform.position;
        curTarget = transform.position;
        percentageOfFlight = 0.1f;
        // Idle starts at 0, not below it, so the first frame only counts down. The first nest is
        // picked on the frame after.
        idleTime = 0;

        thisAnimator.SetBool("isFlying", true);
    }

    // Update is called once per frame
    void Update()
    {
        if(idleTime < 0 && Vector3.Distance(transform.position, nextNest) < 0.5)
        {
            prevNest = nextNest;
            // curTarget still equals the current position here, so the next frame at once advances
            // to the 0.2 point of the new arc.
            nextNest = findNextNest();
            percentageOfFlight = 0.1f;
            idleTime = Random.Range(minIdleTime, maxIdleTime);
            return;
        }
        if(Vector3.Distance(transform.position, nextNest) > 0.5)
        {
            if(Vector3.Distance(transform.position, curTarget) < 0.1) 
            {
                // The arc is followed in 10% waypoints. Vector3.Slerp clamps t at 1, so later
                // steps all target the nest itself.
                percentageOfFlight += 0.1f;
                curTarget = EvaluateSlerpPoint(prevNest, nextNest, percentageOfFlight);
            }
            Quaternion targetRotation = Quaternion.LookRotation(curTarget - transform.position);
            Vector3 newRotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * 6.0f).eulerAngles;
            // Only yaw is kept, so the bird never pitches or rolls toward the waypoint.
            transform.rotation = Quaternion.Euler(0.0f, newRotation.y, 0.0f);
            transform.position = Vector3.MoveTowards(transform.position, curTarget, Time.deltaTime * speed);
        }
        else
        {
            idleTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Also writes nextNest as a side effect. With fewer than two nests in range, or when it picks
    /// the nest it sits on, it stays at its own position, and the bird idles again before retrying.
    /// </summary>
    Vector3 findNextNest(){
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, searchRadius);
        List<Collider> nestColliders = new List<Collider>(0);
        foreach (var hitCollider in hitColliders)
        {
            if (hitCollider.GetComponent<bird_nest>() != null)
            {
                nestColliders.Add(hitCollider);
            }
        }

        if(nestColliders.Count > 1) //at least 2 nests are required
        {
            int randomIndex = Random.Range(0, nestColliders.Count); //any nest in range, the one it sits on included
            nextNest = nestColliders[randomIndex].transform.position;
            return nextNest;
        }
        else
            return transform.position;
    }

    Vector3 EvaluateSlerpPoint(Vector3 start, Vector3 end, float t)
    {
        // The pivot is dropped below the midpoint by half the chord, so slerping around it bulges
        // upward. Example: start (0,0,0) and end (10,0,0) give pivot (5,-5,0), and t = 0.5 gives
        // (5, 2.07, 0).
        Vector3 center = (start + end) * 0.5F;

        center -= new Vector3(0, Vector3.Distance(start,center), 0);

        Vector3 startRelCenter = start - center;

        Vector3 endRelCenter = end - center;

        return Vector3.Slerp(startRelCenter, endRelCenter, t) + center;
    }
}
