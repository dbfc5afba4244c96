/*
 * Lets the player drag this piece with the mouse while isControlled is set, and snaps it to
 * building sockets. Dragging keeps the piece at the camera depth it had at mouse down and pins it
 * at height 2.25. Each frame while the piece is controlled, a downward ray looks for a socket on
 * targetLayerMask. A hit remembers that socket and shows a green ghost copy of the mesh just above
 * it. On release, the remembered socket receives this piece's collider, which is read in Awake,
 * and is asked to connect.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class MouseDrag : MonoBehaviour
{
    public LayerMask targetLayerMask;
    public bool isControlled;

    private Vector3 _screenPoint;
    private Vector3 _offset;
    private Collider _collider;
    private Collider _lastSocketCollider;
    private RaycastHit _raycastHit;


    private GameObject _ghostObject;


    /// <summary>
    /// Called lazily from Update the first time a socket is hit. The ghost copies this piece's
    /// mesh, rotation and scale, while Update sets its position.
    /// </summary>
    private void CreateGhostMesh()
    {

        //Create the new material
        Material material = new Material(Shader.Find("Particles/Additive"));
        // This is the tint property the additive particle shader reads.
        material.SetColor("_TintColor", Color.green);

        //create a new gameObject
        _ghostObject = new GameObject("GhostMesh");
        MeshFilter meshFilter = _ghostObject.AddComponent<MeshFilter>();
        MeshRenderer meshRenderer = _ghostObject.AddComponent<MeshRenderer>();

        //set parameters to the meshRenderer
        meshRenderer.shadowCastingMode = ShadowCastingMode.Off;
        meshRenderer.receiveShadows = false;
        meshRenderer.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
        meshRenderer.lightProbeUsage = LightProbeUsage.Off;
        meshRenderer.reflectionProbeUsage = ReflectionProbeUsage.Off;
        meshRenderer.sharedMaterial = material;
        // Assign the mesh to the gameObject
        meshFilter.sharedMesh = GetComponent<MeshFilter>().mesh;

        // Set the transform
        _ghostObject.transform.rotation = this.transform.rotation;
        _ghostObject.transform.localScale = this.transform.localScale;

    }


    void Awake()
    {
        _collider = GetComponent<Collider>();

    }

    void OnMouseDown()
    {
        if (!isControlled)
        {
            return;
        }
        // Only the z (depth) of this point is used later, so the piece keeps its distance from the
        // camera while dragged.
        _screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
    }

    void OnMouseDrag()
    {
        if (!isControlled)
        {
            return;
        }
        // Pairs the mouse x and y with the depth stored in OnMouseDown.
        Vector3 curScreenPoint = new Vector3(Input.mousePosition.x,
             Input.mousePosition.y, _screenPoint.z);
        Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + _offset;
        transform.position = curPosition;
        // Replaces the projected height so the piece always hovers at y 2.25.
        transform.position = new Vector3(transform.position.x, 2.25f ,transform.position.z);
    }


    private void OnMouseUp()
    {
        if (!isControlled)
        {
            return;
        }
        Debug.Log("Drag ended!");
        // Connects only if the last Update saw a socket under the piece. Clearing it afterwards
        // stops a later release from reusing it.
        if (_lastSocketCollider != null)
        {
            Debug.Log("Try connect : " + _lastSocketCollider.name);
            BuildingSocket buildingSocket = _lastSocketCollider.GetComponent<BuildingSocket>();
            // The socket must know which collider to attach before TryConnect runs.
            buildingSocket.lastTriggeredObject = _collider;
            buildingSocket.TryConnect();
            _lastSocketCollider = null;
        }
    }

    void Update()
    {
        if (isControlled)
        {
            float rayLenght = 20f;
            Vector3 direction = new Vector3(0, -1, 0);
            // Starts 10 above the piece and runs 20 down, e.g. at y 2.25 it spans 12.25 to -7.75, so
            // sockets on the ground below the piece are found.
            Vector3 origin = transform.position + new Vector3(0, 10, 0);
            Vector3 end = origin + direction * rayLenght;
            Debug.DrawLine(origin, end, Color.yellow);

            // Only colliders on targetLayerMask within the 20-unit ray count as sockets.
            if (Physics.Raycast(origin, direction, out _raycastHit, rayLenght, targetLayerMask))
            {
                _lastSocketCollider = _raycastHit.collider;
                Debug.Log("Raycast with : " + _raycastHit.collider.name);

                if (_ghostObject == null)
                {
                    CreateGhostMesh();
                }
                _ghostObject.SetActive(true);
                _ghostObject.transform.position = GetGhostPosition(_raycastHit.collider.transform.position);
            }
            else
            {
                // Off every socket: a release connects nowhere and the marker is hidden.
                _lastSocketCollider = null;
                if (_ghostObject != null)
                {
                    _ghostObject.SetActive(false);
                }
            }
        }
    }
    private Vector3 GetGhostPosition(Vector3 raycastPosition)
    {
        // Lifts the ghost slightly above the socket, e.g. a socket at (3, 0, 5) gives (3, 0.1, 5).
        return raycastPosition + new Vector3(0f, 0.1f, 0f);
    }

}
