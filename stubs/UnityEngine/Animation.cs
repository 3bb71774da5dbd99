// Stands in for the Unity engine: animators with one state. The scene gives an Animator the
// StateMachineBehaviours of that state and its length; the Animator enters the state when it starts
// running (first active and enabled, and again after being disabled or deactivated) and then calls
// their OnStateEnter. Float parameters are kept so that they can be read back.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        readonly float stateLength;
        internal AnimatorStateInfo(float length) { stateLength = length; }
        /// <summary>The state's length in seconds.</summary>
        public float length => stateLength;
    }

    public class Animator : Behaviour
    {
        /// <summary>The behaviours of the animator's state, as its controller gives them.</summary>
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        /// <summary>The length in seconds of the state's clip.</summary>
        public float stateLength = 1f;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] bool entering;

        /// <summary>The one state has no transitions, so a bool parameter changes nothing.</summary>
        public void SetBool(string name, bool value) { }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float f) ? f : 0f;

        /// <summary>Moves the parameter toward value, about two thirds of the way in dampTime.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            float k = dampTime <= 0 ? 1f : 1f - (float)Math.Exp(-deltaTime / dampTime);
            floats[name] = current + (value - current) * k;
        }

        protected internal override void EngineEnable() => entering = true;

        /// <summary>After the frame's scripts, as Unity's animation update: enters the state when the animator starts running.</summary>
        protected internal override void EngineLateTick()
        {
            if (!entering) return;
            entering = false;
            var info = new AnimatorStateInfo(stateLength);
            foreach (var b in behaviours.ToArray())
            {
                if (b == null) continue;
                try { b.OnStateEnter(this, info, 0); }
                catch (Exception e) { Engine.LogError(e); }
            }
        }
    }
}
