// Stand-in for Unity's engine (UnityEngine): Physics2D, Collider2D, BoxCollider2D, RaycastHit2D. Not Unity's code; our own small stand-in written from the game's calls.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        // Only the point is tested: the hit is the last created active, enabled box whose rectangle
        // (its size times the world scale, round its object's position) holds it.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (Component c in EngineHost.components)
            {
                if (!(c is BoxCollider2D box) || !box.enabled || !box.gameObject.activeInHierarchy) continue;
                Vector3 p = box.transform.position, s = box.transform.lossyScale;
                if (Math.Abs(origin.x - p.x) <= Math.Abs(box.size.x * s.x) / 2 && Math.Abs(origin.y - p.y) <= Math.Abs(box.size.y * s.y) / 2)
                    hit.collider = box;
            }
            return hit;
        }
    }
}
