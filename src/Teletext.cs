/*
 * Displays a note on screen. setupNote picks the background sprite for the note's colour and fills
 * the title and description texts. showNote does this and then activates the note object, and
 * hideNote deactivates it. The note object starts hidden.
 */
using UnityEngine;
using UnityEngine.UI;
public class Teletext : MonoBehaviour
{

    public GameObject noteObject;
    public Text title, description;
    public Sprite y_note, b_note, g_note;

    void Awake()
    {
        noteObject.SetActive(false);
    }
    //Generates the black backgroun and colored note text
    public void setupNote(Note note)
    {
        Sprite color;
        switch (note.colour)
        {
            case Note.noteType.yellow:
                color = y_note;
                break;
            case Note.noteType.blue:
                color = b_note;
                break;
            case Note.noteType.gray:
                color = g_note;
                break;
            default:
                // A value outside the three colours falls back to the yellow sprite.
                color = y_note;
                break;
        }

        noteObject.GetComponent<Image>().sprite = color;
        title.text = note.title;
        description.text = note.description;

    }

    //Show the note and background
    public void showNote(Note note)
    {
        setupNote(note);
        noteObject.SetActive(true);
    }

    //Hide both cases
    public void hideNote()
    {

        noteObject.SetActive(false);
    }
}
