// Stand-in for the Unity engine (2D physics): colliders and bodies are plain state; there is no
// simulation, so nothing collides, queries find nothing, and a trigger message is sent only when the
// host or a test calls Engine.SendTriggerEnter2D.
// Not Unity's code.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        private bool _isTrigger;
        private Vector2 _offset;

        public bool isTrigger
        {
            get { return _isTrigger; }
            set { _isTrigger = value; }
        }

        public Vector2 offset
        {
            get { return _offset; }
            set { _offset = value; }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        private Vector2 _size = Vector2.one;

        public Vector2 size
        {
            get { return _size; }
            set { _size = value; }
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        private Vector2[] _points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        /// <summary>The edge's points; reading gives a copy.</summary>
        public Vector2[] points
        {
            get { return (Vector2[])_points.Clone(); }
            set { _points = value != null ? (Vector2[])value.Clone() : new Vector2[0]; }
        }
    }

    /// <summary>
    /// A body that keeps its settings; with no simulation, velocity and gravity never move it.
    /// position is the object's transform position; MovePosition moves the object there at once.
    /// </summary>
    public class Rigidbody2D : Component
    {
        private Vector2 _velocity;
        private bool _isKinematic;
        private float _gravityScale = 1f;

        public Vector2 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        public bool isKinematic
        {
            get { return _isKinematic; }
            set { _isKinematic = value; }
        }

        public float gravityScale
        {
            get { return _gravityScale; }
            set { _gravityScale = value; }
        }

        public Vector2 position
        {
            get { return transform.position; }
        }

        public void MovePosition(Vector2 position)
        {
            Vector3 current = transform.position;
            transform.position = new Vector3(position.x, position.y, current.z);
        }
    }

    /// <summary>What a ray hit.</summary>
    public struct RaycastHit2D
    {
        private Collider2D _collider;
        private Vector2 _point;

        public Collider2D collider
        {
            get { return _collider; }
        }

        public Vector2 point
        {
            get { return _point; }
        }
    }

    public static class Physics2D
    {
        /// <summary>No simulation: the ray hits nothing.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            return new RaycastHit2D[0];
        }
    }
}
