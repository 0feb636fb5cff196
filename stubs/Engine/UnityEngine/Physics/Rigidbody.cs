// Stand-in for the Unity engine: Rigidbody (simple integration; state used by Physics.Simulate).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        float m_Mass = 1f;
        bool m_IsKinematic;

        Vector3 _velocity;
        Vector3 _angularVelocity;
        bool _sleeping;

        internal int RestSteps;
        internal float ContactTime;

        /// <summary>
        /// Mass, velocity and angularVelocity have no setters here, whereas Unity lets each of them
        /// be set.
        /// </summary>
        public float mass
        {
            get => m_Mass;
        }

        public bool isKinematic
        {
            get => m_IsKinematic;
            set
            {
                if (m_IsKinematic == value)
                    return;
                m_IsKinematic = value;
                WakeUp();
            }
        }

        public Vector3 velocity
        {
            get => _velocity;
        }

        // Radians per second, world space.
        public Vector3 angularVelocity
        {
            get => _angularVelocity;
        }

        public bool IsSleeping() => _sleeping;

        public void WakeUp()
        {
            _sleeping = false;
            RestSteps = 0;
            ContactTime = 0f;
        }

        public void Sleep()
        {
            _sleeping = true;
            _velocity = Vector3.zero;
            _angularVelocity = Vector3.zero;
        }

        // Only ForceMode.Impulse is used.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic)
                return;
            WakeUp();
            _velocity += force / m_Mass;
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            if (m_IsKinematic)
                return;
            WakeUp();
            // The mode is ignored, and the torque is divided by one scalar inertia rather than by
            // Unity's per-axis tensor.
            _angularVelocity += torque / Physics.Inertia(this);
        }

        internal void SetMotion(Vector3 v, Vector3 w)
        {
            _velocity = v;
            _angularVelocity = w;
        }
    }
}
