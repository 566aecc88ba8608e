// Stand-in for the Unity engine (physics: Rigidbody): written from the game's calls.
// Integrates velocity from forces once per fixed step; no contact response.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Rigidbody : Component
    {
        // The engine's default angular drag; linear drag defaults to none.
        const float AngularDamping = 0.05f;

        float m_Mass = 1f;
        bool m_UseGravity = true;
        bool m_IsKinematic;
        RigidbodyConstraints m_Constraints;
        Vector3 m_Velocity;
        Vector3 m_AngularVelocity;
        [NonSerialized] Vector3 m_Force;
        [NonSerialized] Vector3 m_Torque;
        /// <summary>
        /// Set only by Sleep(); Unity also puts a body to sleep by itself once it slows below a
        /// threshold, which never happens in this stub.
        /// </summary>
        [NonSerialized] bool m_Sleeping;

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Mathf.Max(1e-7f, value); }
        }

        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }

        public RigidbodyConstraints constraints
        {
            get { return m_Constraints; }
            set { m_Constraints = value; ApplyConstraints(); }
        }

        public bool freezeRotation
        {
            get { return (m_Constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set
            {
                if (value) m_Constraints |= RigidbodyConstraints.FreezeRotation;
                else m_Constraints &= ~RigidbodyConstraints.FreezeRotation;
                ApplyConstraints();
            }
        }

        public Vector3 linearVelocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; if (value != Vector3.zero) m_Sleeping = false; ApplyConstraints(); }
        }

        // A sleeping body keeps still until it is woken or pushed.
        public void Sleep()
        {
            m_Sleeping = true;
            m_Velocity = m_AngularVelocity = m_Force = m_Torque = Vector3.zero;
        }

        public void WakeUp() { m_Sleeping = false; }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            m_Sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: m_Force += force; break;
                case ForceMode.Acceleration: m_Force += force * m_Mass; break;
                case ForceMode.Impulse: m_Velocity += force / m_Mass; break;
                case ForceMode.VelocityChange: m_Velocity += force; break;
            }
        }

        /// <summary>
        /// Always uses ForceMode.Force, unlike Unity, whose AddRelativeForce and AddRelativeTorque
        /// also take an optional mode.
        /// </summary>
        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }

        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }

        public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.TransformDirection(torque), ForceMode.Force); }

        public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z)); }

        // No inertia tensor is modelled: the mass stands in for it.
        void AddTorque(Vector3 torque, ForceMode mode)
        {
            m_Sleeping = false;
            switch (mode)
            {
                case ForceMode.Force: m_Torque += torque; break;
                case ForceMode.Acceleration: m_Torque += torque * m_Mass; break;
                case ForceMode.Impulse: m_AngularVelocity += torque / m_Mass; break;
                case ForceMode.VelocityChange: m_AngularVelocity += torque; break;
            }
        }

        // Push away from the explosion, falling off linearly to nothing at the radius. The
        // upwards modifier lowers the apparent centre of the explosion, which lifts the body.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 body = transform.position;
            float distance = Vector3.Distance(body, explosionPosition);
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 dir = body - from;
            dir = dir.sqrMagnitude > 1e-12f ? dir.normalized : Vector3.up;
            AddForce(dir * (explosionForce * scale), mode);
        }

        void ApplyConstraints()
        {
            RigidbodyConstraints c = m_Constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) m_Velocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) m_Velocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) m_Velocity.z = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationX) != 0) m_AngularVelocity.x = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationY) != 0) m_AngularVelocity.y = 0f;
            if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) m_AngularVelocity.z = 0f;
        }

        // One fixed step: forces to velocity, velocity to the transform.
        internal void Integrate(float dt)
        {
            if (m_IsKinematic || m_Sleeping)
            {
                m_Force = m_Torque = Vector3.zero;
                return;
            }
            Vector3 accel = m_Force / m_Mass;
            if (m_UseGravity) accel += Physics.gravity;
            m_Velocity += accel * dt;
            m_AngularVelocity += m_Torque / m_Mass * dt;
            m_AngularVelocity *= 1f / (1f + dt * AngularDamping);
            m_Force = m_Torque = Vector3.zero;
            ApplyConstraints();

            Transform t = transform;
            if (m_Velocity != Vector3.zero) t.position += m_Velocity * dt;
            float speed = m_AngularVelocity.magnitude;
            // Angular speed has no upper limit in this stub, unlike Unity, which caps it at
            // Rigidbody.maxAngularVelocity.
            if (speed > 1e-6f)
            {
                t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, m_AngularVelocity / speed) * t.rotation;
            }
        }
    }
}
