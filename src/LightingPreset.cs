/*
 * An asset holding colour gradients for the directional light and the fog, created from the
 * Scriptables menu.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "Lighting Preset", menuName = "Scriptables/Lighting Preset", order = 1)]
public class LightingPreset : ScriptableObject
{
    public Gradient DirectionalColor;
    public Gradient FogColor;
}
