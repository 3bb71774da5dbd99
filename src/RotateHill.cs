/*
 * Tilts a NavMesh agent to match the ground slope beneath it. It casts a ray down onto the Default
 * layer and, while the agent moves, eases its rotation toward the surface normal.
 */
using UnityEngine;
using UnityEngine.AI;

public class RotateHill : MonoBehaviour
{
    public float maxRayDist = 100;
    public Vector3 originOffset;
    public float slopeRotChangeSpeed = 10;

    NavMeshAgent agent;

    public Quaternion rot;
    
    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 rayOrigin = transform.position;
        int layer_mask = LayerMask.NameToLayer("Default");
        // NameToLayer gives a layer index; shifting turns it into the bit mask that Raycast
        // expects, so layer 0 becomes mask 1.
        layer_mask = 1 << layer_mask;
        RaycastHit hit;
        if (Physics.Raycast(rayOrigin + originOffset, Vector3.down, out hit, maxRayDist, layer_mask))
        {
            // Turns the current up direction onto the hit normal while keeping the heading.
            Quaternion fullRot = Quaternion.FromToRotation(transform.up, hit.normal) * transform.rotation;
            rot = fullRot;
            if (agent.velocity.magnitude != 0)
            {
                // Lerp by deltaTime × speed eases toward the target rather than snapping. rot is
                // still updated while the agent stands still.
                transform.rotation = Quaternion.Lerp(transform.rotation, fullRot, Time.deltaTime * slopeRotChangeSpeed);
            }
        }
    }
}
