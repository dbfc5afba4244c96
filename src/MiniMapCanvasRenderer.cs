/*
 * Renders the minimap: Start creates a square RenderTexture for the map camera, shows it in a
 * RawImage and builds a flat bounds mesh around a 200-by-200 terrain. Each LateUpdate sets the
 * camera's orthographic size to radarRadius. When tracking, it also centres the camera on the
 * player and places a marker toward the current target, either on the target or clamped to 80% of
 * the radius. The target comes from SetTargetTransform or from a "TargetGameObject" message naming
 * a GameObject. OnDestroy releases the texture, mesh and material.
 */
using PixelCrushers;
using UnityEngine;
using UnityEngine.UI;

public class MiniMapCanvasRenderer : MonoBehaviour, IMessageHandler
{
    public Camera mapCamera;
    public int renderTextureResolution;
    public bool trackPlayer;
    public RawImage rawImage;
    /// <summary>
    /// Used as the camera's orthographic size, so it is half the visible height in world units; it
    /// also sets the marker's clamp distance.
    /// </summary>
    public float radarRadius = 10.0f;
    public Color boundInnerColor;
    public Color boundOuterColor;
    public Color gameZoneColor;
    public Transform parentContainer;
    
    private Transform _playerTransform;
    public Transform _minimapTarget;
    private Transform _targetTransform;

    private RenderTexture _targetTexture;

    private Mesh _boundMesh;
    private Material _boundMaterial;

    private Vector2 _terrainSize;

    public void SetTrackable(Transform aTransform, Transform minimapATarget)
    {
        // Both must be set before LateUpdate runs with trackPlayer on, since it reads the player's
        // and the marker's transforms.
        _playerTransform = aTransform;
        _minimapTarget = minimapATarget;
    }

    public void SetTargetTransform(Transform aTransform)
    {
        _targetTransform = aTransform;
    }

    private void Awake()
    {
        MessageSystem.AddListener(this, "TargetGameObject", string.Empty);
    }

    public void Start()
    {
        // A depth of 0 gives the texture colour only, with no depth buffer.
        _targetTexture = new RenderTexture(renderTextureResolution, renderTextureResolution, 0);
        mapCamera.targetTexture = _targetTexture;
        mapCamera.enabled = true;

        rawImage.texture = _targetTexture;

        // With this fixed 200 size the call passes 220 as the inner-named scale and 200 as the
        // outer-named one. The ring therefore spans from ±100 to ±110 around the centre, and the
        // centre quad covers ±110.
        _terrainSize = new Vector2(200, 200);
        
        DrawBounds(_terrainSize.x + 20, _terrainSize.y + 20, _terrainSize.x, _terrainSize.y);
    }

    public void LateUpdate()
    {
        mapCamera.orthographicSize = radarRadius;

        if (trackPlayer)
        {
            // Only X and Z follow the player; the camera keeps its own height.
            mapCamera.transform.position = new Vector3(
               _playerTransform.position.x, mapCamera.transform.position.y, _playerTransform.position.z);
            
            // Without a target the camera still follows the player, but the marker stays where it
            // last was.
            if (_targetTransform == null)
                return;

            var diff = (_targetTransform.position - _playerTransform.position);
            var distance = diff.magnitude;
            var direction = diff / distance;

            var realDistance = Vector3.Distance(_targetTransform.position, _playerTransform.position);

            // With radarRadius 10 the clamp distance is 8 units. A target within 8 units gets the
            // marker on itself. A farther one gets it pinned 8 units from the player along the
            // direction toward it.
            var fallbackPos = direction * radarRadius * 0.8f;
            if (realDistance <= fallbackPos.magnitude)
            {
                _minimapTarget.position = _targetTransform.position;
            }
            else
            {
                _minimapTarget.position = _playerTransform.position + fallbackPos;
            }

            var rotationDegree = 90;
            if (direction.z < 0.0F)
            {
                rotationDegree *= -1;
            }

            // Angle of the direction on the ground (X/Z) in degrees. The 90° offset turns the
            // marker's up axis toward it; Z is taken by its size, as the -90° tilt mirrors it.
            var atan2 = Mathf.Atan2(System.Math.Abs(direction.z), direction.x) * 180f / Mathf.PI;
            _minimapTarget.rotation = Quaternion.Euler(rotationDegree,0, atan2 - 90.0f);
        }
    }

    public void LookAt2D(Transform me, Vector2 eye, Vector2 target)
    {
        // The unsigned angle between eye and the direction to target is signed by testing the
        // perpendicular from the cross product against eye. For eye (0,1) and a target straight to
        // the right, the angle is 90, cross is (0,1) and the sign is -1, so the object turns 90°
        // clockwise toward it. The rotation is added to the current one.
        Vector2 diference = target - (Vector2)me.position;
        float angle = Vector2.Angle(eye, diference);

        Vector2 cross = Vector3.Cross(Vector3.forward, diference);
        int sign = 1;

        if (Vector2.Angle(cross, eye) < 90)
        {
            sign = -1;
        }
        me.rotation *= Quaternion.AngleAxis(angle * sign, Vector3.forward);
    }

    public void OnDestroy()
    {
        // restore things that might break other scenes
        if (mapCamera != null)
        {
            mapCamera.targetTexture = null;
        }

        // The RenderTexture created in Start, and the bounds' mesh and material, are destroyed here
        // together with this component.
        Destroy(_targetTexture);
        Destroy(_boundMesh);
        Destroy(_boundMaterial);
        
        MessageSystem.RemoveListener(this);
    }

    public void DrawBounds(float innerScaleX, float innerScaleZ, float outerScaleX, float outerScaleZ)
    {
        // Shader.Find looks the shader up by name, so it must be included in the build.
        _boundMaterial = new Material(Shader.Find("Mobile/Diffuse"));
            
        var bounds = new GameObject("Bounds");
        bounds.layer = LayerMask.NameToLayer("MiniMap");
        // For a 200 terrain this centres the mesh at (100, 16.5, 100) and then rolls it 180° about
        // Z; the parent setter keeps this world placement.
        bounds.transform.Translate(_terrainSize.x/2, 16.5f, _terrainSize.y/2);
        bounds.transform.Rotate(0,0,180);   
        bounds.transform.parent = parentContainer;
        MeshFilter meshFilter = bounds.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = bounds.AddComponent<MeshRenderer>();

        meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        meshRenderer.receiveShadows = false;
        meshRenderer.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
        meshRenderer.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
        meshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        meshRenderer.sharedMaterial = _boundMaterial;
            
        _boundMesh = new Mesh();
            
        // Vertices 0–3 are the outer-named corners and 4–7 the inner-named ones. Vertices 8–11
        // repeat 4–7 so that the centre quad can carry its own colour without sharing vertices
        // with the ring.
        Vector3[] vertices = new Vector3[] {
            new Vector3(-0.5f * outerScaleX, 0, -0.5f * outerScaleZ),
            new Vector3(+0.5f * outerScaleX, 0, -0.5f * outerScaleZ),
            new Vector3(-0.5f * outerScaleX, 0, +0.5f * outerScaleZ),
            new Vector3(+0.5f * outerScaleX, 0, +0.5f * outerScaleZ),
            new Vector3(-0.5f * innerScaleX, 0, -0.5f * innerScaleZ),
            new Vector3(+0.5f * innerScaleX, 0, -0.5f * innerScaleZ),
            new Vector3(-0.5f * innerScaleX, 0, +0.5f * innerScaleZ),
            new Vector3(+0.5f * innerScaleX, 0, +0.5f * innerScaleZ),
            new Vector3(-0.5f * innerScaleX, 0, -0.5f * innerScaleZ),
            new Vector3(+0.5f * innerScaleX, 0, -0.5f * innerScaleZ),
            new Vector3(-0.5f * innerScaleX, 0, +0.5f * innerScaleZ),
            new Vector3(+0.5f * innerScaleX, 0, +0.5f * innerScaleZ)
        };
            
        // The first eight triangles build a rectangular ring between the two corner sets, two per
        // side; the last two fill the centre quad from the repeated corners.
        int[] tris = new int[] {
            0, 4,1, //outer
            4, 5, 1,
            5, 7, 3,
            5, 3, 1,
            6, 2, 7,
            2, 3, 7,
            0, 2, 6,
            0, 6, 4,
            
            8, 10, 9 //inner
            ,10, 11, 9
        };
            
        Vector3[] normals = new Vector3[] {
            Vector3.back,Vector3.back,Vector3.back,Vector3.back,Vector3.back,Vector3.back,
            Vector3.back,Vector3.back,Vector3.back,Vector3.back,Vector3.back,Vector3.back
        };
            
        // The outer corners map to the texture's corners and the inner ones to the 0.25–0.75
        // square inside it.
        Vector2[] uv = new Vector2[] {
            new Vector2(0, 0),
            new Vector2(1, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),
            new Vector2(.25f, .25f),
            new Vector2(.75f, .25f),
            new Vector2(.25f, .75f),
            new Vector2(.75f, .75f),
            new Vector2(.25f, .25f),
            new Vector2(.75f, .25f),
            new Vector2(.25f, .75f),
            new Vector2(.75f, .75f)
        };

        // Colours follow the vertex order, so the ring runs from boundOuterColor at its outer
        // corners to boundInnerColor at its inner ones, and the centre quad is gameZoneColor.
        Color[] colors = new Color[]
        {
            boundOuterColor,
            boundOuterColor,
            boundOuterColor,
            boundOuterColor,
            boundInnerColor,
            boundInnerColor,
            boundInnerColor,
            boundInnerColor,
            gameZoneColor,
            gameZoneColor,
            gameZoneColor,
            gameZoneColor,
        };

        _boundMesh.vertices = vertices;
        _boundMesh.triangles = tris;
        _boundMesh.normals = normals;
        _boundMesh.uv = uv;
        _boundMesh.colors = colors;
        _boundMesh.RecalculateBounds();

        meshFilter.sharedMesh = _boundMesh;
    }

    public void OnMessage(MessageArgs messageArgs)
    {
        // GameObject.Find matches active objects by name; an unknown name leaves the current
        // target unchanged.
        var targetObject = GameObject.Find(messageArgs.parameter);
        if (targetObject != null)
        {
            SetTargetTransform(targetObject.transform);
        }
    }
}
