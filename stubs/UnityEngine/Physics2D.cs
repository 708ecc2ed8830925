// Stand-in for the Unity engine: 2D physics as data (bodies, colliders, joints, materials, contacts); nothing simulates.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    [DisallowMultipleComponent]
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool simulated { get; set; } = true;
        public bool useAutoMass { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.eulerAngles = new Vector3(0f, 0f, value); } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        public void MovePosition(Vector2 position) { this.position = position; }
        public void MoveRotation(float angle) { rotation = angle; }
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
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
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

        public Vector2[] GetPath(int index) { return (Vector2[])mPaths[index].Clone(); }
        public void SetPath(int index, Vector2[] points) { mPaths[index] = (Vector2[])points.Clone(); }

        public Vector2[] points
        {
            get { return mPaths.Count > 0 ? GetPath(0) : new Vector2[0]; }
            set { pathCount = Math.Max(1, pathCount); SetPath(0, value); }
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        Vector2[] mPoints = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
        public Vector2[] points { get { return (Vector2[])mPoints.Clone(); } set { mPoints = (Vector2[])value.Clone(); } }
    }

    [RequireComponent(typeof(Rigidbody2D))]
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
    }

    public class HingeJoint2D : AnchoredJoint2D { }

    // A contact, made by whoever plays the physics engine (the host, a test) for OnCollision*2D messages.
    public class Collision2D
    {
        GameObject mOther;

        public Collision2D(GameObject other) { mOther = other; }

        public GameObject gameObject { get { return mOther; } }
        public Transform transform { get { return mOther.transform; } }
        public Collider2D collider { get { return mOther.GetComponent<Collider2D>(); } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : mOther.GetComponent<Rigidbody2D>(); } }
    }
}
