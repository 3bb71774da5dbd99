/*
 * Holds setup instructions for the terrain digging tool in a public string field, which Unity
 * serializes and shows in the inspector. The component has no behavior of its own beyond carrying
 * this text.
 */
using UnityEngine;
 
public class README : MonoBehaviour {
 
	public string Text = "To start digging in the terrain, go to the menu 'Tools > Digger' and click on 'Setup terrains'.\n\nThen, select the 'Digger Master' object in the scene and click on the terrain to dig.\n\nYou can change brush, opacity and texture from the Digger Master inspector.\n\nYou can also enable realtime/in-game editing by clicking on 'Tools > Digger > Setup for runtime' menu (only with Digger PRO).\n\nYou can also enable in-game NavMesh updating by clicking on 'Tools > Digger > Setup NavMeshComponents' menu (only with Digger PRO).\n\nDOCUMENTATION: https://ofux.github.io/Digger-Documentation/";
}
