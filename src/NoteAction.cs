/*
 * Toggles a note on the player's Teletext display on each interaction. Leaving the trigger area
 * hides a shown note after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NoteAction : MonoBehaviour, IAct
{
    public Note note;
    private bool noteShow;

    private Teletext teleText;

    public void Awake()
    {
        // Requires an object named Player with a Teletext among its children.
        teleText = GameObject.Find("Player").GetComponentInChildren<Teletext>();
    }

    public void doAction()
    {
        if (!noteShow)
        {
            teleText.showNote(note);
            noteShow = true;
        }
        else {
            teleText.hideNote();
            noteShow = false;
        }
    }

    public void doEntry()
    {
        //Does not require an entry action
    }

    public void doExit()
    {
        if (noteShow)
        {
            StartCoroutine(delayedExit());
        }
    }

    /// <summary>
    /// noteShow stays true until the one-second wait ends.
    /// </summary>
    private IEnumerator delayedExit()
    {
        yield return new WaitForSeconds(1);
        teleText.hideNote();
        noteShow = false;
    }
}
