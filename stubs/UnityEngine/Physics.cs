// Stands in for the Unity engine: physics queries and trigger messages.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static partial class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;

        /// <summary>Called by the frame loop before Update.</summary>
        internal static void Step() => StepTriggers();
        static partial void StepTriggers();

        /// <summary>Enabled colliders on active objects whose layer is in the mask.</summary>
        internal static IEnumerable<Collider> Live(int layerMask) => Engine.ActiveComponents().OfType<Collider>()
            .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (var c in Live(layerMask))
                if (c.WorldBox.Raycast(origin, dir, maxDistance, out float d, out Vector3 n) && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, point = origin + dir * d, normal = n };
                }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            Live(layerMask).Where(c => (c.WorldBox.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) =>
            OverlapSphere(position, radius, layerMask).Length > 0;

        /// <summary>Sends OnTriggerEnter / OnTriggerExit when a character controller starts or stops overlapping a trigger
        /// (a destroyed or deactivated one leaves without a message, as in Unity).</summary>
        static partial void StepTriggers()
        {
            // Only character controllers are checked against triggers, and no OnTriggerStay is
            // sent; Unity also reports trigger contacts of rigidbodies and sends OnTriggerStay
            // while they overlap.
            var live = Live(AllLayers).ToList();
            foreach (var cc in live.OfType<CharacterController>())
            {
                var box = cc.WorldBox;
                var now = live.Where(t => t.isTrigger && t.gameObject != cc.gameObject && t.WorldBox.Overlaps(box)).ToHashSet();
                foreach (var gone in cc.touching.Where(t => !now.Contains(t)).ToList())
                {
                    cc.touching.Remove(gone);
                    if (live.Contains(gone)) Tell(cc, gone, "OnTriggerExit");
                }
                foreach (var t in now.Where(t => cc.touching.Add(t)).ToList()) Tell(cc, t, "OnTriggerEnter");
            }
        }

        static void Tell(CharacterController cc, Collider trigger, string message)
        {
            foreach (var b in trigger.GetComponents<MonoBehaviour>()) Engine.Send(b, message, cc);
            foreach (var b in cc.GetComponents<MonoBehaviour>()) Engine.Send(b, message, trigger);
        }
    }
}
