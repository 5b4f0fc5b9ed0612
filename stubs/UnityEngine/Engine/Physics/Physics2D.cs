// Stand-ins for Unity's Physics2D and Collider2D: a 2D collider counts as the point at its transform.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = Physics.DefaultRaycastLayers)
        {
            var found = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                Vector3 p = c.transform.position;
                // Each collider counts as the point at its transform, so its shape and size are
                // ignored; Unity tests the collider's real shape against the circle.
                float dx = p.x - point.x, dy = p.y - point.y;
                if (c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0
                    && dx * dx + dy * dy <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
