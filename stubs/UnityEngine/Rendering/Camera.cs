// Stand-in for the Unity engine (rendering: Camera): written from the game's calls.
// Draws nothing; answers main, aspect, pixel size (the screen the start sets) and projects points.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        // Vertical field of view in degrees.
        const float k_FieldOfView = 60f;
        float m_NearClipPlane = 0.3f;

        // The first active and enabled camera whose object is tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (!go.CompareTag("MainCamera") || !go.activeInHierarchy) continue;
                    foreach (Component c in go.m_Components)
                    {
                        if (c is Camera cam && !cam.m_Destroyed && cam.enabled) return cam;
                    }
                }
                return null;
            }
        }

        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }

        public int pixelWidth { get { return Screen.width; } }

        public int pixelHeight { get { return Screen.height; } }

        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        // Pixels from the bottom left (x right, y up); z is the distance along the camera's
        // forward, negative behind it.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float z = local.z;
            float w = Mathf.Abs(z) < 1e-6f ? (z < 0f ? -1e-6f : 1e-6f) : z;
            float tanHalf = Mathf.Tan(k_FieldOfView * 0.5f * Mathf.Deg2Rad);
            float ndcX = local.x / (w * tanHalf * aspect);
            float ndcY = local.y / (w * tanHalf);
            return new Vector3((ndcX + 1f) * 0.5f * pixelWidth, (ndcY + 1f) * 0.5f * pixelHeight, z);
        }
    }
}
