// Stand-in for the Unity engine: 2D physics as data (bodies, colliders, joints, materials, contacts); nothing simulates.
// Point queries are answered from the colliders' shapes and transforms.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic }

    public static class Physics2D
    {
        // The first enabled collider of an active object on a layer of the mask whose shape holds the world point.
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            foreach (GameObject go in Player.ActiveObjects())
                if ((layerMask & 1 << go.layer) != 0)
                    foreach (Component c in go.mComponents)
                        if (c is Collider2D col && col.enabled && col.OverlapPoint(point)) return col;
            return null;
        }
    }
    public enum ForceMode2D { Force }

    [DisallowMultipleComponent]
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool simulated { get; set; } = true;
        public bool useAutoMass { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * Time.fixedDeltaTime;
        }
    }

    public class PhysicsMaterial2D : Object
    {
        public float friction { get; set; } = 0.4f;
        public float bounciness { get; set; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        public virtual bool OverlapPoint(Vector2 point) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 p = transform.InverseTransformPoint(point);
            return Mathf.Abs(p.x) <= size.x / 2f && Mathf.Abs(p.y) <= size.y / 2f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        // The radius scales with the larger of the object's x and y scales.
        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            return Vector2.Distance(point, transform.position) <= radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> mPaths = new List<Vector2[]>();

        public int pathCount
        {
            get { return mPaths.Count; }
            set
            {
                while (mPaths.Count > value) mPaths.RemoveAt(mPaths.Count - 1);
                while (mPaths.Count < value) mPaths.Add(new Vector2[0]);
            }
        }

        public void SetPath(int index, Vector2[] points) { mPaths[index] = (Vector2[])points.Clone(); }

        // Even-odd rule over all paths, in the collider's local space.
        public override bool OverlapPoint(Vector2 point)
        {
            Vector2 p = transform.InverseTransformPoint(point);
            bool inside = false;
            foreach (Vector2[] path in mPaths)
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                    if ((path[i].y > p.y) != (path[j].y > p.y) && p.x < (path[j].x - path[i].x) * (p.y - path[i].y) / (path[j].y - path[i].y) + path[i].x)
                        inside = !inside;
            return inside;
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; }
    }

    [RequireComponent(typeof(Rigidbody2D))]
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public class HingeJoint2D : Joint2D { }

    // A contact, made by whoever plays the physics engine (the host, a test) for OnCollision*2D messages.
    public class Collision2D
    {
        GameObject mOther;

        public Collision2D(GameObject other) { mOther = other; }

        public GameObject gameObject { get { return mOther; } }
        public Transform transform { get { return mOther.transform; } }
    }
}
