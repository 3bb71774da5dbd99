// Stands in for the Unity engine: UnityEvent and UnityAction.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        /// <summary>A listener that throws is logged, and the others still run.</summary>
        protected static void Call(System.Action listener)
        {
            try { listener(); }
            catch (System.Exception e) { StandIn.Engine.LogError(e); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Only runtime listeners are kept. This stub has no persistent listeners as Unity does,
        /// where RemoveAllListeners leaves those in place.
        /// </summary>
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() { foreach (var l in listeners.ToArray()) Call(() => l()); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke(T0 arg0) { foreach (var l in listeners.ToArray()) Call(() => l(arg0)); }
    }
}
