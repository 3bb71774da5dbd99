/*
 * Each time the object is enabled, it sends its navigation agent to the destination's current
 * position.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Digger
{
    public class NavTest : MonoBehaviour
    {
        public Transform destination;

        private void OnEnable()
        {
            GetComponent<UnityEngine.AI.NavMeshAgent>().destination = destination.position;
        }
    }
}
