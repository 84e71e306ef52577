// Stand-in for UnityEngine.Collider, BoxCollider and Rigidbody (Unity 3D physics): colliders are axis-aligned
// world boxes (position + center scaled by lossyScale, size * lossyScale; rotation is ignored) that Physics
// queries and the trigger messages use. Rigidbody holds its settings; its position is the transform's.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        // Every collider made (Physics drops the destroyed ones); prefabs are skipped as they are inactive.
        internal static readonly List<Collider> registry = new List<Collider>();
        public Collider() { registry.Add(this); }

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Rigidbody attachedRigidbody => gameObject ? gameObject.GetComponentInParent<Rigidbody>(true) : null;

        // The collider's box in local space (center, size); a plain Collider is a unit box.
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;

        internal Bounds WorldBox()
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 abs = new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
            return new Bounds(t.position + Vector3.Scale(LocalCenter, scale), Vector3.Scale(LocalSize, abs));
        }

        /// <summary>True when the collider takes part in physics: enabled, alive and on an active GameObject.</summary>
        internal bool IsLive => this && m_Enabled && gameObject && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center = Vector3.zero;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 size { get => m_Size; set => m_Size = value; }

        internal override Vector3 LocalCenter => m_Center;
        internal override Vector3 LocalSize => m_Size;
    }

    public class Rigidbody : Component
    {
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] Vector3 m_Velocity;

        public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }

        /// <summary>Reads and writes the transform's world position, as a physics step would sync them.</summary>
        public Vector3 position { get => transform.position; set => transform.position = value; }

        /// <summary>Moves the body (and so its transform) to the position; the triggers see it on the next frame.</summary>
        public void MovePosition(Vector3 position) => transform.position = position;
    }
}
