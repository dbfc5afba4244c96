// Plain stand-in for the engine (UnityEngine): Camera projections, Screen, and Renderer with bounds, materials and visibility.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>
    /// Screen is fixed at 1920 by 1080 here, unlike Unity's, which reports the real window, so
    /// every projection below assumes that size.
    /// </summary>
    public static class Screen
    {
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public RenderTexture targetTexture;

        // The first enabled camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    if (go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        public float aspect => (float)Screen.width / Screen.height;
        float HalfHeight(float depth) => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * depth;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z), w = h * aspect;
            return new Vector3(local.x / (2f * w) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z), w = h * aspect;
            var local = new Vector3((position.x / Screen.width - 0.5f) * 2f * w, (position.y / Screen.height - 0.5f) * 2f * h, position.z);
            return transform.position + transform.rotation * local;
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            // This perspective ray starts at the camera position; Unity's starts on the near clip
            // plane.
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
        }
    }

    /// <summary>
    /// Only ForceNoMotion exists here, so it is also the field's default; Unity's enum has Camera
    /// and Object as well.
    /// </summary>
    public enum MotionVectorGenerationMode { ForceNoMotion }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material[] m_Materials = new Material[0];
        [NonSerialized] bool m_Instanced, m_Visible;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;
        public MotionVectorGenerationMode motionVectorGenerationMode;
        public LightProbeUsage lightProbeUsage;
        public ReflectionProbeUsage reflectionProbeUsage;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        // A unit cube under the transform.
        public virtual Bounds bounds => new Bounds(transform.position, transform.lossyScale);

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { m_Materials = new[] { value }; m_Instanced = false; }
        }

        // Reading material makes this renderer's own copy of its materials, as the engine does.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Standard")) };
                return materials[0];
            }
        }
        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    m_Materials = Array.ConvertAll(m_Materials, m => m == null ? null : Object.Instantiate(m));
                    m_Instanced = true;
                }
                return m_Materials;
            }
        }

        // Sends OnBecameVisible / OnBecameInvisible when a renderer enters or leaves every enabled camera's view.
        internal static void UpdateVisibility()
        {
            var cameras = new List<Camera>();
            var renderers = new List<Renderer>();
            foreach (GameObject go in EngineLoop.s_Objects.ToArray())
                foreach (Component c in go.m_Components)
                {
                    if (c is Camera cam && cam.enabled && go.activeInHierarchy) cameras.Add(cam);
                    if (c is Renderer r) renderers.Add(r);
                }
            foreach (Renderer r in renderers)
            {
                bool visible = false;
                if (r.enabled && !r.m_Destroyed && r.gameObject.activeInHierarchy)
                    foreach (Camera cam in cameras)
                    {
                        // Only the bounds centre is tested here, so a renderer partly in view
                        // counts as hidden; Unity tests the whole bounds.
                        Vector3 v = cam.WorldToViewportPoint(r.bounds.center);
                        if (v.z > cam.nearClipPlane && v.z < cam.farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f) visible = true;
                    }
                if (visible == r.m_Visible) continue;
                r.m_Visible = visible;
                Messages.SendToObject(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible");
            }
        }
    }

    public class MeshRenderer : Renderer { }
}
