// Stand-in for Unity's Physics: queries over the live colliders' simple shapes, and each fixed step moves rigidbodies
// and sends OnTrigger*/OnCollision* messages when shapes start, keep and stop overlapping.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        // Hits nearest first.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = new List<RaycastHit>();
            if (direction == Vector3.zero) return hits.ToArray();
            Vector3 dir = direction.normalized;
            foreach (var c in Live(layerMask, queryTriggerInteraction))
                if (c.Raycast(origin, dir, maxDistance, out RaycastHit hit) && hit.distance <= maxDistance) hits.Add(hit);
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask, queryTriggerInteraction);

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Linecast(start, end, out _, layerMask, queryTriggerInteraction);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var found = new List<Collider>();
            foreach (var c in Live(layerMask, queryTriggerInteraction))
                if (c.Distance(position) <= radius) found.Add(c);
            return found.ToArray();
        }

        // The enabled colliders of active objects in the given layers.
        internal static List<Collider> Live(int layerMask, QueryTriggerInteraction q)
        {
            bool triggers = q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            var list = new List<Collider>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.IsLive && (layerMask & (1 << c.gameObject.layer)) != 0 && (triggers || !c.isTrigger)) list.Add(c);
            return list;
        }

        // Overlapping pairs of the last fixed step (lower physicsId first) and whether the pair is a trigger pair.
        private static Dictionary<(Collider, Collider), bool> contacts = new Dictionary<(Collider, Collider), bool>();

        [ModuleInitializer]
        internal static void Hook() => EngineLoop.FixedStep += Step;

        internal static void Step()
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
                if (rb != null && rb.gameObject.activeInHierarchy) rb.Step(Time.fixedDeltaTime);

            var live = Live(AllLayers, QueryTriggerInteraction.Collide);
            live.Sort((a, b) => a.physicsId.CompareTo(b.physicsId));
            var min = new Vector3[live.Count];
            var max = new Vector3[live.Count];
            for (int i = 0; i < live.Count; i++) live[i].GetWorldAabb(out min[i], out max[i]);

            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject) continue;
                    if (min[i].x > max[j].x || min[j].x > max[i].x || min[i].y > max[j].y || min[j].y > max[i].y
                        || min[i].z > max[j].z || min[j].z > max[i].z) continue;
                    Rigidbody ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;
                    // Any overlapping pair is reported, even when neither collider has a
                    // rigidbody, whereas Unity sends trigger and collision messages only when at
                    // least one side has a Rigidbody.
                    if (Collider.Overlap(a, b)) now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            }

            var before = contacts;
            contacts = now;
            foreach (var pair in now)
                Notify(pair.Key, pair.Value, before.ContainsKey(pair.Key) ? "Stay" : "Enter");
            foreach (var pair in before)
                if (!now.ContainsKey(pair.Key)) Notify(pair.Key, pair.Value, "Exit");
        }

        private static void Notify((Collider, Collider) pair, bool trigger, string phase)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Send(pair.Item1, pair.Item2, message, trigger);
            Send(pair.Item2, pair.Item1, message, trigger);
        }

        // To the collider's object, and to its rigidbody's object when that is another one, as Unity does.
        private static void Send(Collider self, Collider other, string message, bool trigger)
        {
            if (self == null) return;
            object arg = trigger ? other : new Collision(other);
            GameObject go = self.gameObject;
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
