// Stands in for the Unity engine: navigation. The walkable areas are the top faces of the boxes the
// scene marks with NavMeshArea (found from the live scene); agents walk straight toward their
// destination and are kept on those faces.
using System;
using System.Linq;
using StandIn;

namespace UnityEngine.AI
{
    /// <summary>A walkable area: the top face of a box (center and size in the object's local space).</summary>
    public class NavMeshArea : Behaviour
    {
        public Vector3 center;
        public Vector3 size = new Vector3(10, 0, 10);
        /// <summary>The area index (0-31) that NavMesh area masks select.</summary>
        public int area;

        /// <summary>The point of the top face nearest to p.</summary>
        internal Vector3 Nearest(Vector3 p)
        {
            Vector3 l = transform.InverseTransformPoint(p), h = size / 2;
            var q = new Vector3(Mathf.Clamp(l.x, center.x - h.x, center.x + h.x), center.y + h.y, Mathf.Clamp(l.z, center.z - h.z, center.z + h.z));
            return transform.TransformPoint(q);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The nearest walkable point within maxDistance, on an area the mask selects.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity), distance = float.PositiveInfinity };
            foreach (var a in Engine.ActiveComponents().OfType<NavMeshArea>())
            {
                if (!a.enabled || (areaMask & (1 << a.area)) == 0) continue;
                Vector3 q = a.Nearest(sourcePosition);
                float d = Vector3.Distance(q, sourcePosition);
                if (d <= maxDistance && d < hit.distance) hit = new NavMeshHit { position = q, distance = d, hit = true };
            }
            return hit.hit;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        [NonSerialized] Vector3 target, velocityValue;
        [NonSerialized] bool hasTarget, pending;

        public Vector3 velocity => velocityValue;
        public bool pathPending => pending;
        public Vector3 destination { get => hasTarget ? target : transform.position; set => SetDestination(value); }

        /// <summary>Heads for the walkable point nearest the target; false when there is none.</summary>
        public bool SetDestination(Vector3 target)
        {
            if (!NavMesh.SamplePosition(target, out var hit, float.PositiveInfinity, NavMesh.AllAreas)) return false;
            this.target = hit.position;
            hasTarget = pending = true;
            return true;
        }

        protected internal override void EngineTick()
        {
            pending = false;
            float dt = Time.deltaTime;
            if (!hasTarget || dt <= 0) { velocityValue = Vector3.zero; return; }
            Vector3 from = transform.position, to = Vector3.MoveTowards(from, target, speed * dt);
            if (NavMesh.SamplePosition(to, out var hit, float.PositiveInfinity, NavMesh.AllAreas)) to = hit.position;
            transform.position = to;
            velocityValue = (to - from) / dt;
            var flat = new Vector3(to.x - from.x, 0, to.z - from.z);
            if (flat.magnitude > 1e-5f) transform.rotation = Quaternion.LookRotation(flat);
            if (Vector3.Distance(to, target) < 1e-3f) { hasTarget = false; velocityValue = Vector3.zero; }
        }
    }
}
