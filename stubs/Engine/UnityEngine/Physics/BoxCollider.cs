// Stand-in for the Unity engine: BoxCollider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        Vector3 m_Size = Vector3.one;

        public Vector3 size
        {
            set => m_Size = value;
        }

        internal override bool GetLocalBox(out Vector3 center, out Vector3 size)
        {
            // The box is always centred on the transform here, whereas Unity's BoxCollider has a
            // settable center.
            center = Vector3.zero;
            size = m_Size;
            return true;
        }
    }
}
