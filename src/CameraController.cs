/*
 * Moves a rigidbody camera rig from trackpad pinch and pan read from a native plugin, the Input
 * System mouse wheel, and right-button mouse drag. Update turns pinch and wheel into motion along
 * the camera's forward axis and turns pan into a right/up offset, writing to targetPosition
 * instead of moving the body. FixedUpdate moves the body directly while dragging or coasting after
 * release, and otherwise eases it toward targetPosition. GetFloorClamp and GetMaxZDistance
 * linecast from the body to keep targets on the ground, above the workspace floor and short of
 * non-ground colliders along z.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.InputSystem;
public class CameraController : MonoBehaviour
{
    public float panSpeed = 2f;

    /// <summary>
    /// Minimum average drag speed, in world units per second, that a released right-drag must reach
    /// to keep coasting.
    /// </summary>
    public float panInertiaThreshold = 1.5f;
    public float trackpadZoomSpeed = 2f;
    public float mouseWheelSpeed = 100f;
    /// <summary>
    /// Rate of every exponential decay here: each step keeps exp(-scrollDecay*dt) of the gap, so 10
    /// at dt 0.02 closes about 18% per step.
    /// </summary>
    public float scrollDecay = 10f;
    public ZoomState zoomState = ZoomState.ZoomIdle;

    private GameObject gameManager;
    private WorkspaceController workspaceController;

    private PlayerInputAction inputActions;
    public Camera mainCamera;
    private Rigidbody rb;
    private Collider playerCollider;
    /// <summary>
    /// Goal the body eases toward in FixedUpdate; written by Update, drags, inertia, TeleportTo and
    /// GetMaxZDistance.
    /// </summary>
    public Vector3 targetPosition;

    private bool isDragging = false;
    private Vector3 panInertia;
    private Vector2 lastMousePos;
    private Vector3 totalDragDelta;
    private float totalDragTime;

    private Vector2 scrollVelocity;
    private float lastMouseZoom;
    private float lastZoom;
    private bool isMouseScroll;

    [DllImport("UnityTrackpadPlugin")]
    private static extern void StartTrackpadPlugin();

    [DllImport("UnityTrackpadPlugin")]
    private static extern float GetMagnificationDelta();

    [DllImport("UnityTrackpadPlugin")]
    private static extern float GetPanDeltaX();

    [DllImport("UnityTrackpadPlugin")]
    private static extern float GetPanDeltaY();

    [DllImport("UnityTrackpadPlugin")]
    private static extern float GetMouseScrollDeltaY();

    void OnEnable()
    {
        // inputActions is created in Awake, which Unity runs before OnEnable on the same
        // component.
        inputActions.Enable();
    }

    void OnDisable()
    {
        inputActions.Disable();
    }

    void Awake()
    {
        // Needs a scene object named GameManager carrying a WorkspaceController, or the next line
        // throws.
        gameManager = GameObject.Find("GameManager");
        workspaceController = gameManager.GetComponent<WorkspaceController>();
        inputActions = new PlayerInputAction();
        mouseWheelSpeed = trackpadZoomSpeed * 50f;

        rb = GetComponent<Rigidbody>();
        playerCollider = GetComponent<BoxCollider>();

        // The rig only translates: no gravity or rotation, continuous detection for fast moves,
        // and interpolation between fixed steps.
        rb.useGravity = false;
        rb.freezeRotation = true;
        rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
        rb.interpolation = RigidbodyInterpolation.Interpolate;

        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        targetPosition = transform.position;
        StartTrackpadPlugin();
    }

    /// <summary>
    /// Positive input gives ZoomIn, negative ZoomOut, and zero ends as ZoomIdle through the first
    /// branch below.
    /// </summary>
    public void SetZoomState(float scrollValue)
    {
        zoomState = scrollValue > 0f ? ZoomState.ZoomIn : ZoomState.ZoomOut;

        if (scrollValue == 0f && zoomState != ZoomState.ZoomIdle)
        {
            zoomState = ZoomState.ZoomIdle;
        }
        else if (scrollValue > 0f && zoomState != ZoomState.ZoomIn)
        {
            zoomState = ZoomState.ZoomIn;
        }
        else if (scrollValue < 0f && zoomState != ZoomState.ZoomOut)
        {
            zoomState = ZoomState.ZoomOut;
        }
    }
    private void Update()
    {
        Vector2 scroll = inputActions.Player.MouseWheel.ReadValue<Vector2>();
        float deltaY = GetPanDeltaY();
        float deltaX = GetPanDeltaX();
        // The plugin's mouse-scroll value, not the wheel action, decides whether this frame zooms
        // by wheel or pans.
        if (Mathf.Abs(GetMouseScrollDeltaY()) > 0.0001f)
        {
            isMouseScroll = true;
        }
        else
        {
            isMouseScroll = false;
        }

        // pinch zoom
        float zoomDelta = GetMagnificationDelta();
        // Only a changed magnification value moves the target. E.g. 0.01 gives velocity 10, and
        // with speed 2 at dt 0.016 the target moves 0.32 units forward.
        if (lastZoom != zoomDelta)
        {
            scrollVelocity = Vector2.zero;
            scrollVelocity += zoomDelta * Vector2.up * 1000;
            Vector3 zoomDirection = mainCamera.transform.forward * scrollVelocity.y * trackpadZoomSpeed * Time.deltaTime;
            targetPosition += zoomDirection;
            // x and y are read before GetMaxZDistance runs, so they keep the zoomed values even if
            // that call rewrites targetPosition.
            targetPosition = new Vector3(targetPosition.x, targetPosition.y, GetMaxZDistance(rb.position, targetPosition));
            lastZoom = zoomDelta;

            SetZoomState(lastZoom);
            // Zooming out turns the collider back on after OnCollisionStay switched it off.
            if (lastZoom < 0f && !playerCollider.enabled)
            {
                playerCollider.enabled = true;
            }
        }
        scrollVelocity = Vector2.Lerp(scrollVelocity, Vector2.zero, 1 - Mathf.Exp(-scrollDecay * Time.deltaTime));

        if (isMouseScroll)
        {
            if (Mathf.Abs(scroll.y) > 0.01f)
            {
                scrollVelocity += scroll;
                // The state uses the negated wheel value: positive y records ZoomOut, negative y
                // ZoomIn.
                SetZoomState(scroll.y * -1);
                if (scroll.y < 0f && !playerCollider.enabled)
                {
                    playerCollider.enabled = true;
                }
            }


            if (scrollVelocity.sqrMagnitude > 0.001f)
            {
                Vector3 scrollZoomDirection = mainCamera.transform.forward * scrollVelocity.y * trackpadZoomSpeed * Time.deltaTime;
                targetPosition += scrollZoomDirection;
                targetPosition = new Vector3(targetPosition.x, targetPosition.y, GetMaxZDistance(rb.position, targetPosition));
                scrollVelocity = Vector2.Lerp(scrollVelocity, Vector2.zero, 1 - Mathf.Exp(-scrollDecay * Time.deltaTime));
            }
        }
        else
        {
            // Any wheel-down or trackpad pan above 0.01 re-enables the collider.
            if (playerCollider.enabled == false)
            {
                if (scroll.y < 0 || Mathf.Abs(deltaX) > 0.01f || Mathf.Abs(deltaY) > 0.01f)
                {
                    playerCollider.enabled = true;
                }
            }
            // panning
            if (Mathf.Abs(deltaX) > 0.01f || Mathf.Abs(deltaY) > 0.01f)
            {
                // Starts from the body position, so a pan replaces any pending zoom target. E.g.
                // deltaX 5 with panSpeed 2 moves 1 unit along -right.
                Vector3 panTarget = rb.position + (-deltaX)/10 * panSpeed * mainCamera.transform.right +
                        deltaY * (panSpeed / 10) * mainCamera.transform.up;

                targetPosition = GetFloorClamp(rb.position, panTarget);

            }
        }
    }

    void FixedUpdate()
    {
        if (Mouse.current.rightButton.isPressed)
        {
            Vector2 currentMousePos = Mouse.current.position.ReadValue();

            if (!playerCollider.enabled)
            {
                playerCollider.enabled = true;
            }
            // The first pressed step only records the start; movement begins on the next step.
            if (!isDragging)
            {
                isDragging = true;
                lastMousePos = currentMousePos;
                panInertia = Vector3.zero;
                totalDragDelta = Vector3.zero;
                totalDragTime = 0f;
            }
            else
            {
                Vector2 mouseDelta = currentMousePos - lastMousePos;
                lastMousePos = currentMousePos;

                Vector3 right = mainCamera.transform.right;
                Vector3 up = mainCamera.transform.up;

                // Moves opposite the cursor so content follows it; e.g. 10 px right, panSpeed 2,
                // dt 0.02 gives 0.4 units along -right.
                Vector3 dragMovement = (-right * mouseDelta.x - up * mouseDelta.y) * panSpeed * Time.fixedDeltaTime;

                Vector3 target = rb.position + dragMovement;
                rb.MovePosition(GetFloorClamp(rb.position, target));
                // Syncing targetPosition keeps the easing branch from pulling the body back after
                // release.
                targetPosition = GetFloorClamp(rb.position, target);

                totalDragDelta += dragMovement;
                totalDragTime += Time.fixedDeltaTime;
            }
        }
        else if (isDragging)
        {
            isDragging = false;

            // The 0.0001 s floor avoids dividing by zero on a one-step drag. E.g. 2 units over 0.5
            // s is 4, above 1.5, so the rig coasts.
            Vector3 avgVelocity = totalDragDelta / Mathf.Max(totalDragTime, 0.0001f);
            if (avgVelocity.magnitude > panInertiaThreshold)
            {
                panInertia = avgVelocity;
            }
            else
            {
                panInertia = Vector3.zero;
            }
        }

        // Inertia application
        if (!isDragging && panInertia.sqrMagnitude > 0.001f)
        {
            Vector3 target = rb.position + panInertia * Time.fixedDeltaTime;
            rb.MovePosition(GetFloorClamp(rb.position, target));
            targetPosition = GetFloorClamp(rb.position, target);

            panInertia = Vector3.Lerp(panInertia, Vector3.zero, 1 - Mathf.Exp(-scrollDecay * Time.fixedDeltaTime));
        }
        else if (targetPosition != rb.position)
        {
            Vector3 smoothPos = Vector3.Lerp(rb.position, targetPosition, 1 - Mathf.Exp(-scrollDecay * Time.fixedDeltaTime));

            rb.MovePosition(GetFloorClamp(rb.position, smoothPos));
        }
    }

    /// <summary>
    /// A ground hit returns the hit point, any other hit returns the position unchanged, and no hit
    /// clamps y to at least the current workspace floor plus 10.
    /// </summary>
    public Vector3 GetFloorClamp(Vector3 rbPosition, Vector3 newPosition)
    {
        if (Physics.Linecast(rbPosition, newPosition, out RaycastHit hit))
        {
            if (hit.collider.CompareTag("Ground"))
            {
                return hit.point;
            }
            else
            {
                return newPosition;
            }
        }
        else
        {
            float traceFloorHeight = workspaceController.currentWorkspace.GetComponent<WorkspaceEntity>().floor.transform.position.y + 10f;
            return new Vector3(newPosition.x, Mathf.Clamp(newPosition.y, traceFloorHeight, Mathf.Infinity), newPosition.z);
        }
    }

    /// <summary>
    /// A non-ground hit returns that collider's bounds centre z minus its local z scale and also
    /// sets targetPosition to the body's x and y at that z; otherwise newPosition.z is returned.
    /// </summary>
    public float GetMaxZDistance(Vector3 rbPosition, Vector3 newPosition)
    {
        if (Physics.Linecast(rbPosition, newPosition, out RaycastHit hit))
        {
            Collider collider = hit.collider;
            if (!hit.collider.CompareTag("Ground"))
            {
                targetPosition = new Vector3(rb.position.x, rb.position.y, collider.bounds.center.z - collider.transform.localScale.z);
                return collider.bounds.center.z - collider.transform.localScale.z;
            }
            else
            {
                return newPosition.z;
            }
        }
        return newPosition.z;
    }

    public void TeleportTo(Vector3 position)
    {
        // Setting both stops the easing branch from gliding back toward the old target.
        targetPosition = position;
        rb.position = position;
    }

    void OnCollisionStay(Collision collision)
    {
        panInertia = Vector3.zero;
        foreach (ContactPoint contact in collision.contacts)
        {
            Vector3 normal = contact.normal;

            // A contact normal with a positive dot against forward switches the collider off until
            // zoom-out, pan or drag input turns it on again.
            if (Vector3.Dot(transform.forward, normal) > 0)
                playerCollider.enabled = false;
        }
    }
}

public enum ZoomState
{
    ZoomIn,
    ZoomOut,
    ZoomIdle
}
