// Plain stand-in for the engine (UnityEngine): media assets (sprites, textures, materials, shaders, meshes)
// and their holders; nothing is drawn, they keep their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public int depth { get; set; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // This stub always gives a new shader with that name, whereas Unity gives null when no
            // shader of that name is found.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        // Kept in serialized fields so that a renderer's copy (Instantiate) carries them.
        [SerializeField] private Shader m_Shader;
        [SerializeField] private List<string> m_ColorNames = new List<string>();
        [SerializeField] private List<Color> m_Colors = new List<Color>();

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string name, Color value)
        {
            int i = m_ColorNames.IndexOf(name);
            if (i >= 0)
            {
                m_Colors[i] = value;
                return;
            }
            m_ColorNames.Add(name);
            m_Colors.Add(value);
        }

        public Color GetColor(string name)
        {
            int i = m_ColorNames.IndexOf(name);
            return i >= 0 ? m_Colors[i] : Color.white;
        }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public Vector3[] normals { get; set; }
        public Vector2[] uv { get; set; }
        public Color[] colors { get; set; }
        public int[] triangles { get; set; }
        public Bounds bounds { get; set; }

        public void RecalculateBounds()
        {
            if (vertices == null || vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = vertices[0], max = vertices[0];
            foreach (Vector3 v in vertices)
            {
                min = Vector3.Min(min, v);
                max = Vector3.Max(max, v);
            }
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] private Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        public Mesh mesh
        {
            // This getter gives the shared mesh itself, whereas in Unity reading mesh gives this
            // filter its own copy of the shared mesh, so later edits there leave the shared one
            // untouched.
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }
    }

    public class ParticleSystem : Component
    {
    }

    public static class Gizmos
    {
        // Gizmos only show in the editor's scene view; here the calls draw nothing.
        public static Color color { get; set; }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
    public enum LightProbeUsage { Off }
    public enum ReflectionProbeUsage { Off }
}

namespace UnityEngine.Video
{
    /// <summary>
    /// This stub has no members, so nothing is played, whereas Unity's VideoPlayer plays video
    /// clips.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
    }
}
