// Stand-in for the engine's UnityEngine.Camera (with its enums and FlareLayer): view settings held,
// WorldToScreenPoint by a plain perspective or orthographic projection; nothing renders.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4,
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public int cullingMask { get; set; } = -1;
        public DepthTextureMode depthTextureMode { get; set; }
        public RenderTexture targetTexture { get; set; }

        private Shader m_ReplacementShader;
        private string m_ReplacementTag;

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;

        /// <summary>Pixels from the bottom-left of the view; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = (float)pixelWidth / pixelHeight;
            float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            float x = (local.x / (halfHeight * aspect) + 1f) * 0.5f * pixelWidth;
            float y = (local.y / halfHeight + 1f) * 0.5f * pixelHeight;
            return new Vector3(x, y, local.z);
        }

        /// <summary>Draws the view into the target texture: nothing renders here.</summary>
        public void Render()
        {
        }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            m_ReplacementShader = shader;
            m_ReplacementTag = replacementTag;
        }
    }

    public sealed class FlareLayer : Behaviour
    {
    }
}
