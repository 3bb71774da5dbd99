/*
 * An asset holding one note's colour, title and long description, shown by the Teletext display.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Note", menuName = "Note")]
public class Note : ScriptableObject
{
    public noteType colour;
    public string title;
    
    [TextArea(15,20)]
    public string description;

    public enum noteType{
        yellow,
        blue,
        gray
    }

}
