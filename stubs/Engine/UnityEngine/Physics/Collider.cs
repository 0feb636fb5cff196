// Stand-in for the Unity engine: Collider.
namespace UnityEngine
{
    public class Collider : Component
    {
        bool m_IsTrigger;

        public bool isTrigger
        {
            get => m_IsTrigger;
            set => m_IsTrigger = value;
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.GetComponent<Rigidbody>();
                    if (rb != null)
                        return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                if (!GetLocalBox(out Vector3 center, out Vector3 size))
                    return new Bounds(transform.position, Vector3.zero);
                Matrix4x4 m = Physics.LocalToWorld(transform);
                Vector3 h = size * 0.5f;
                Vector3 e = new Vector3(
                    Mathf.Abs(m.m00) * h.x + Mathf.Abs(m.m01) * h.y + Mathf.Abs(m.m02) * h.z,
                    Mathf.Abs(m.m10) * h.x + Mathf.Abs(m.m11) * h.y + Mathf.Abs(m.m12) * h.z,
                    Mathf.Abs(m.m20) * h.x + Mathf.Abs(m.m21) * h.y + Mathf.Abs(m.m22) * h.z);
                return new Bounds(m.MultiplyPoint3x4(center), e * 2f);
            }
        }

        // The collider's shape as a box in its transform's local space.
        internal virtual bool GetLocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
            return false;
        }
    }
}
