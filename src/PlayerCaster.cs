using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Same ray test as ActionTrigger.castRay.
/// </summary>
public class PlayerCaster : MonoBehaviour
{
    private LayerMask interactable_layer = 1 << 6;

    /// <summary>
    /// Casts from the main camera up to 10 units, hitting only layer 6.
    /// </summary>
    public bool castRay(List<IAct> interactables)
    {
        //Cast out rays, filter only on interactable layer, if this ray hits environment return false
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out RaycastHit hit, 10, interactable_layer))
        {
            if (hit.collider.GetComponent<IAct>() != null)
            {
                IAct interactable = hit.collider.GetComponent<IAct>();

                //Loop over the interactables
                if (interactables.Contains(interactable))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
