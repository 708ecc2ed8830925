// Stand-in for the Unity engine: 2D physics as data (bodies, colliders, joints, materials, contacts); nothing simulates.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic }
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
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class CircleCollider2D : Collider2D { }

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
