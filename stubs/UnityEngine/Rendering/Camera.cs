// Stand-in for the Unity engine: Camera, a perspective view from its transform that casts rays and renders nothing.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private RenderTexture m_TargetTexture;

        /// <summary>The first enabled camera tagged "MainCamera" on an active object, or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        public RenderTexture targetTexture
        {
            get => m_TargetTexture;
            set => m_TargetTexture = value;
        }

        private float PixelWidth => m_TargetTexture != null ? m_TargetTexture.width : Screen.width;

        private float PixelHeight => m_TargetTexture != null ? m_TargetTexture.height : Screen.height;

        /// <summary>A ray from the near plane through the screen point (pixels, origin bottom left): the centre looks along forward.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float width = PixelWidth;
            float height = PixelHeight;
            float x = width > 0f ? pos.x / width : 0.5f;
            float y = height > 0f ? pos.y / height : 0.5f;
            return ViewportPointToRay(new Vector3(x, y, pos.z));
        }

        /// <summary>A ray from the near plane through the viewport point (0 to 1, origin bottom left).</summary>
        public Ray ViewportPointToRay(Vector3 pos)
        {
            float width = PixelWidth;
            float height = PixelHeight;
            float aspect = width > 0f && height > 0f ? width / height : 1f;
            float tanHalf = Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
            var local = new Vector3((pos.x * 2f - 1f) * tanHalf * aspect, (pos.y * 2f - 1f) * tanHalf, 1f);
            Quaternion rotation = transform.rotation;
            return new Ray(transform.position + rotation * (local * m_NearClipPlane), rotation * local);
        }
    }
}
