/*
 * On each left click, casts a ray from the camera through the mouse and sends the NavMeshAgent to
 * the point hit.
 */
using UnityEngine;
using UnityEngine.AI;

public class testYeti : MonoBehaviour
{
    public Camera cam;
    public NavMeshAgent agent;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0)){
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out RaycastHit hit)){
                agent.SetDestination(hit.point);
            }
        }
    }
}
