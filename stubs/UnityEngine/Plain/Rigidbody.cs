// Stand-in for Unity's Rigidbody, RigidbodyConstraints and ForceMode, plain: the fixed step moves
// the body by its velocity and gravity (see Physics.cs); no rotation dynamics. AddForce changes
// velocity by the mode's rule over one fixed step; MovePosition/MoveRotation place the transform;
// a body sleeps at rest.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5,
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezeRotationX = 16,
        FreezeRotationZ = 64,
    }

    public sealed class Rigidbody : Component
    {
        private bool m_awake = true;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        /// <summary>Kinematic bodies ignore forces.</summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.VelocityChange: velocity += force; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
            }
            m_awake = true;
        }

        public void AddForce(float x, float y, float z, ForceMode mode) { AddForce(new Vector3(x, y, z), mode); }

        public void MovePosition(Vector3 position) { transform.position = position; }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        /// <summary>A body with no velocity goes to sleep; WakeUp (or a force) wakes it.</summary>
        public bool IsSleeping()
        {
            if (m_awake && velocity == Vector3.zero && angularVelocity == Vector3.zero) m_awake = false;
            return !m_awake;
        }

        public void WakeUp() { m_awake = true; }
    }
}
