// Stand-in for UnityEngine.Camera: a pinhole perspective camera over the screen (Screen.width x Screen.height) for the point conversions; renders nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        private float m_FieldOfView = 60f;
        private float m_NearClipPlane = 0.3f;
        private float m_FarClipPlane = 1000f;
        private float m_Aspect = -1f;

        public float farClipPlane
        {
            get { return m_FarClipPlane; }
            set { m_FarClipPlane = value; }
        }

        /// <summary>Width over height: the screen's until set.</summary>
        public float aspect
        {
            get
            {
                if (m_Aspect > 0f)
                {
                    return m_Aspect;
                }
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
            }
            set { m_Aspect = value; }
        }

        private float TanHalfFov
        {
            get { return Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        /// <summary>A world point to pixels (x right, y up from the bottom-left) with z its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float depth = local.z;
            float halfHeight = depth * TanHalfFov;
            float halfWidth = halfHeight * aspect;
            float ndcX = halfWidth != 0f ? local.x / halfWidth : 0f;
            float ndcY = halfHeight != 0f ? local.y / halfHeight : 0f;
            return new Vector3((ndcX + 1f) * 0.5f * Screen.width, (ndcY + 1f) * 0.5f * Screen.height, depth);
        }

        /// <summary>A pixel point (z: the depth in front of the camera) to the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            return t.position + t.rotation * ViewPoint(position, position.z);
        }

        /// <summary>The ray from the near plane through a pixel point.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            Transform t = transform;
            Vector3 near = t.rotation * ViewPoint(pos, m_NearClipPlane);
            return new Ray(t.position + near, near);
        }

        /// <summary>The camera-space point at depth under a pixel point.</summary>
        private Vector3 ViewPoint(Vector3 screen, float depth)
        {
            float ndcX = Screen.width > 0 ? screen.x / Screen.width * 2f - 1f : 0f;
            float ndcY = Screen.height > 0 ? screen.y / Screen.height * 2f - 1f : 0f;
            float halfHeight = depth * TanHalfFov;
            return new Vector3(ndcX * halfHeight * aspect, ndcY * halfHeight, depth);
        }
    }
}
