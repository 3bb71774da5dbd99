/*
 * Passes each interaction to its assigned LightController, toggling the lamp; entry and exit do
 * nothing.
 */
using UnityEngine;

public class LightAction : MonoBehaviour, IAct
{
    public LightController lamp;

    private void Start()
    {
        // Only logs a missing lamp; doAction still needs one.
        if(lamp == null)
        {
            Debug.Log("No lamp connected to"+gameObject.name);
        }
    }

    public void doEntry()
    {
    }

    public void doExit()
    {
    }

    public void doAction()
    {
        lamp.changeState();
    }
}
