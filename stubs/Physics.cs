// Stand-in for the Unity engine's 2D physics types. There is no simulation: bodies keep the velocity
// they are given, contacts are reported by the host, and a raycast is a point test on collider boxes.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual bool Holds(Vector2 point) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        internal Vector2 size = new Vector2(1, 1);

        internal override bool Holds(Vector2 point) => RectTransform.BoxHolds(transform.position, size, point);
    }

    public class CircleCollider2D : Collider2D
    {
        internal float radius = 0.5f;

        internal override bool Holds(Vector2 point)
        {
            Vector3 centre = transform.position;
            return new Vector2(point.x - centre.x, point.y - centre.y).magnitude <= radius;
        }
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1;
        public Vector2 velocity;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// With a zero direction: the collider under the point, the one added to the scene last
        /// first (placed pieces lie over the scene's own areas).
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (GameObject obj in Host.ActiveObjects())
            {
                Collider2D collider = obj.GetComponent<Collider2D>();
                if (collider != null && collider.enabled && collider.Holds(origin))
                {
                    hit.collider = collider;
                }
            }
            return hit;
        }
    }
}
