// Stand-in for the Unity engine (UnityEngine, not rebuilt here): renderers, materials, lights, text, cameras and gizmos,
// which only hold their values (nothing is drawn).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => m_Colors[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material[] materials { get; set; } = Array.Empty<Material>();
        public Material material
        {
            // Gives materials[0] itself, unlike Unity, where reading material makes a copy for
            // this renderer.
            get => materials.Length > 0 ? materials[0] : null;
            set { if (materials.Length > 0) materials[0] = value; else materials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> m_Positions = new List<Vector3>();
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public int positionCount
        {
            get => m_Positions.Count;
            set
            {
                if (value < m_Positions.Count) m_Positions.RemoveRange(value, m_Positions.Count - value);
                while (m_Positions.Count < value) m_Positions.Add(Vector3.zero);
            }
        }
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
        public Vector3 GetPosition(int index) => m_Positions[index];
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public float offsetZ { get; set; }
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public float range { get; set; } = 10f;
        public float intensity { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        /// <summary>
        /// Fixed 1920×1080 defaults that can be set, unlike Unity, where these are read-only and
        /// follow the render target.
        /// </summary>
        public int pixelWidth { get; set; } = 1920;
        public int pixelHeight { get; set; } = 1080;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", else the first such camera.</summary>
        public static Camera main
        {
            get
            {
                var cams = FindObjectsOfType<Camera>();
                // Falls back to the first camera when none is tagged, where Unity returns null.
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }

        /// <summary>The ray from the camera through a screen point (pixels, origin bottom-left).</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float aspect = pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;
            float nx = pixelWidth > 0 ? pos.x / pixelWidth * 2f - 1f : 0f, ny = pixelHeight > 0 ? pos.y / pixelHeight * 2f - 1f : 0f;
            var t = transform;
            if (orthographic)
                return new Ray(t.position + t.right * (nx * orthographicSize * aspect) + t.up * (ny * orthographicSize), t.forward);
            float h = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Ray(t.position, t.forward + t.right * (nx * h * aspect) + t.up * (ny * h));
        }
    }

    public class RectTransform : Transform { }

    public class Animator : Behaviour { }

    /// <summary>Editor drawing; nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }
}
