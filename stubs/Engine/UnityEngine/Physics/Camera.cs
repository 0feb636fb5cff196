// Stand-in for the Unity engine: Camera (projection math only; screen origin bottom left).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        bool m_Orthographic;
        float m_OrthographicSize = 5f;
        float m_FieldOfView = 60f;
        float m_NearClipPlane = 0.3f;
        float m_FarClipPlane = 1000f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    // Only the object's active state is checked here, but Unity's Camera.main also
                    // requires the Camera component to be enabled.
                    if (c != null && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                        return c;
                }
                return null;
            }
        }

        public bool orthographic
        {
            get => m_Orthographic;
            set => m_Orthographic = value;
        }

        public float orthographicSize
        {
            get => m_OrthographicSize;
            set => m_OrthographicSize = value;
        }

        /// <summary>
        /// This and the near and far clip planes are fixed values with no setters here, whereas
        /// Unity lets each of them be set.
        /// </summary>
        public float fieldOfView
        {
            get => m_FieldOfView;
        }

        public float nearClipPlane
        {
            get => m_NearClipPlane;
        }

        public float farClipPlane
        {
            get => m_FarClipPlane;
        }

        public float aspect => (float)pixelWidth / pixelHeight;

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        void HalfExtents(float depth, out float halfW, out float halfH)
        {
            halfH = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfW = halfH * aspect;
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = pos.x / pixelWidth * 2f - 1f;
            float ny = pos.y / pixelHeight * 2f - 1f;
            float near = nearClipPlane;
            HalfExtents(near, out float halfW, out float halfH);
            Vector3 local = new Vector3(nx * halfW, ny * halfH, near);
            Quaternion rot = transform.rotation;
            Vector3 origin = transform.position + rot * local;
            Vector3 dir = orthographic ? rot * Vector3.forward : rot * local;
            return new Ray(origin, dir);
        }

        // x and y in pixels, z the distance in front of the camera along its forward axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            HalfExtents(local.z, out float halfW, out float halfH);
            if (halfW == 0f || halfH == 0f)
                return new Vector3(pixelWidth * 0.5f, pixelHeight * 0.5f, local.z);
            float sx = (local.x / halfW + 1f) * 0.5f * pixelWidth;
            float sy = (local.y / halfH + 1f) * 0.5f * pixelHeight;
            return new Vector3(sx, sy, local.z);
        }
    }
}
