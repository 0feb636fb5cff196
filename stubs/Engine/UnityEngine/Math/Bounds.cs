// Stand-in for the Unity engine: Bounds (an axis-aligned box).
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        /// <summary>
        /// Read-only here; Unity's size, like its min and max, can also be set.
        /// </summary>
        public Vector3 size
        {
            get => extents * 2f;
        }

        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public void Encapsulate(Bounds other)
        {
            Vector3 a0 = min, a1 = max, b0 = other.min, b1 = other.max;
            Vector3 lo = new Vector3(Mathf.Min(a0.x, b0.x), Mathf.Min(a0.y, b0.y), Mathf.Min(a0.z, b0.z));
            Vector3 hi = new Vector3(Mathf.Max(a1.x, b1.x), Mathf.Max(a1.y, b1.y), Mathf.Max(a1.z, b1.z));
            center = (lo + hi) * 0.5f;
            extents = (hi - lo) * 0.5f;
        }
    }
}
