using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger volume that forwards action, entry and exit to every IAct under its parent.
/// </summary>
public class ActionTrigger : MonoBehaviour
{
    private Prompter playerPrompter;
    public Prompter.interactionType interactionType;
    private bool may_interact, fullscreen_bypass, local_isEnabled;
    private LayerMask interactable_layer = 1 << 6;
    private List<IAct> interactables = new List<IAct>();

    //Finds all interactables and the player prompter
    void Start()
    {
        // Collects IAct components from the parent and all its children, this object included.
        interactables.AddRange(gameObject.transform.parent.GetComponentsInChildren<IAct>());
        playerPrompter = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Prompter>();
    }

    // Checks if player is in the Action area and an assigned key is pressed
    void Update()
    {
        // Nothing happens until the player has entered the trigger.
        if (may_interact) {
            //interact
            if (!fullscreen_bypass && castRay(interactables))
            {
                local_isEnabled = true;
                playerPrompter.showInteraction(interactionType);
                if (Input.GetKeyDown(KeyCode.E))
                {
                    TriggerAction(interactions.action);
                }
            } else if (fullscreen_bypass){ //exit
                if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Escape)){
                    TriggerAction(interactions.exit);
                }
            } else if (local_isEnabled)
            {
                playerPrompter.hideInteraction();
                local_isEnabled = false;
            }
        }
    }

    public void bypass()
    {
        fullscreen_bypass = true;
    }

    public void removeByPass()
    {
        fullscreen_bypass = false;
    }

    private void TriggerAction(interactions iType)
    {
        //Checks all interactables for type and finds the right method
        foreach (IAct i in interactables)
        {
            switch (iType)
            {
                case interactions.action:
                    i.doAction();
                    break;

                case interactions.entry:
                    i.doEntry();
                    break;

                case interactions.exit:
                    i.doExit();
                    break;
            }
        }
    }

    //if player enters the area, perform entry action
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            may_interact = true;
            // Entry is sent to every interactable regardless of where the player is looking.
            TriggerAction(interactions.entry);
        }
    }

    //if player leaves the area, perform exit action
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            may_interact = false;
            TriggerAction(interactions.exit);
        }
        if (local_isEnabled)
        {
            playerPrompter.hideInteraction();
            local_isEnabled = false;
        }
    }

    /// <summary>
    /// True only when the first hit on layer 6 within 10 units is an IAct that belongs to this
    /// trigger's group.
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

    private enum interactions{
        action, entry, exit
    }
}
