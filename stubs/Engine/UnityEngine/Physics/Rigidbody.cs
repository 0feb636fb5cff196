// Stand-in for the Unity engine: Rigidbody (simple integration; state used by Physics.Simulate).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField]
        float m_Mass = 1f;
        [SerializeField]
        float m_Drag;
        [SerializeField]
        float m_AngularDrag = 0.05f;
        [SerializeField]
        bool m_UseGravity = true;
        [SerializeField]
        bool m_IsKinematic;

        Vector3 _velocity;
        Vector3 _angularVelocity;
        bool _sleeping;

        // Accumulated since the last step: linear and angular acceleration.
        internal Vector3 PendingAcceleration;
        internal Vector3 PendingAngularAcceleration;
        internal int RestSteps;
        internal float ContactTime;

        public float mass
        {
            get => m_Mass;
            set => m_Mass = Mathf.Max(value, 1e-7f);
        }

        public float drag
        {
            get => m_Drag;
            set => m_Drag = value;
        }

        public float angularDrag
        {
            get => m_AngularDrag;
            set => m_AngularDrag = value;
        }

        public bool useGravity
        {
            get => m_UseGravity;
            set => m_UseGravity = value;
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
            set
            {
                _velocity = value;
                if (value != Vector3.zero)
                    WakeUp();
            }
        }

        // Radians per second, world space.
        public Vector3 angularVelocity
        {
            get => _angularVelocity;
            set
            {
                _angularVelocity = value;
                if (value != Vector3.zero)
                    WakeUp();
            }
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
            PendingAcceleration = Vector3.zero;
            PendingAngularAcceleration = Vector3.zero;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic)
                return;
            WakeUp();
            switch (mode)
            {
                case ForceMode.Force:
                    PendingAcceleration += force / m_Mass;
                    break;
                case ForceMode.Acceleration:
                    PendingAcceleration += force;
                    break;
                case ForceMode.Impulse:
                    _velocity += force / m_Mass;
                    break;
                case ForceMode.VelocityChange:
                    _velocity += force;
                    break;
            }
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (m_IsKinematic)
                return;
            WakeUp();
            float inertia = Physics.Inertia(this);
            switch (mode)
            {
                case ForceMode.Force:
                    PendingAngularAcceleration += torque / inertia;
                    break;
                case ForceMode.Acceleration:
                    PendingAngularAcceleration += torque;
                    break;
                case ForceMode.Impulse:
                    _angularVelocity += torque / inertia;
                    break;
                case ForceMode.VelocityChange:
                    _angularVelocity += torque;
                    break;
            }
        }

        internal void SetMotion(Vector3 v, Vector3 w)
        {
            _velocity = v;
            _angularVelocity = w;
        }
    }
}
