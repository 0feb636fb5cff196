// Stand-in for the Unity engine: Matrix4x4 (the affine part: mRC = row R, column C).
using System;

namespace UnityEngine
{
    public struct Matrix4x4
    {
        public float m00, m10, m20;
        public float m01, m11, m21;
        public float m02, m12, m22;
        public float m03, m13, m23;

        // The matrix of an affine point mapping, from its images of the origin and the unit axes.
        internal static Matrix4x4 Affine(Func<Vector3, Vector3> map)
        {
            Vector3 o = map(Vector3.zero);
            Vector3 c0 = map(Vector3.right) - o;
            Vector3 c1 = map(Vector3.up) - o;
            Vector3 c2 = map(Vector3.forward) - o;
            Matrix4x4 m = new Matrix4x4();
            m.m00 = c0.x; m.m10 = c0.y; m.m20 = c0.z;
            m.m01 = c1.x; m.m11 = c1.y; m.m21 = c1.z;
            m.m02 = c2.x; m.m12 = c2.y; m.m22 = c2.z;
            m.m03 = o.x; m.m13 = o.y; m.m23 = o.z;
            return m;
        }

        public Vector3 MultiplyPoint3x4(Vector3 p)
        {
            return new Vector3(
                m00 * p.x + m01 * p.y + m02 * p.z + m03,
                m10 * p.x + m11 * p.y + m12 * p.z + m13,
                m20 * p.x + m21 * p.y + m22 * p.z + m23);
        }

        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(
                m00 * v.x + m01 * v.y + m02 * v.z,
                m10 * v.x + m11 * v.y + m12 * v.z,
                m20 * v.x + m21 * v.y + m22 * v.z);
        }
    }
}
