// Stands in for the Unity engine: lights, renderers' materials and material properties. Nothing is
// drawn; the values are kept so that they can be read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public partial class Renderer : Component
    {
        [SerializeField] Material[] materialList = new Material[0];

        /// <summary>The getter returns a copy of the array; the setter replaces the renderer's materials.</summary>
        public Material[] materials
        {
            get => (Material[])materialList.Clone();
            set => materialList = value == null ? new Material[0] : (Material[])value.Clone();
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(string name) { this.name = name; }

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
    }

    /// <summary>A colour gradient (kept as a field type; not evaluated by the stand-in).</summary>
    [Serializable]
    public class Gradient { }
}
