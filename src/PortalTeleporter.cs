/*
 * Runs on a portal's enter or exit trigger and moves the player between workspaces. Trigger
 * callbacks track overlap, and Update acts once the player is behind the trigger's up axis,
 * choosing zoom-out or zoom-in from the camera's zoomState and which collider this object is.
 * Zooming out stores the player's x/y offset in the current workspace's lastCameraPosition, and
 * zooming in subtracts it again.
 */
using UnityEngine;

public class PortalTeleporter : MonoBehaviour
{
    public PortalEntity portalEntity;
    private WorkspaceController workspaceController;
    private Transform player;
    public Transform reciever;
    private bool playerIsOverlapping;
    private CameraController cameraController;

    private void Awake()
    {
        workspaceController = FindFirstObjectByType<WorkspaceController>();
        player = GameObject.FindGameObjectWithTag("Player").transform;
        cameraController = player.GetComponent<CameraController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!playerIsOverlapping) return;

        Vector3 portalToPlayer = player.position - transform.position;

        // Behind means a negative dot with this trigger's up axis.
        if (Vector3.Dot(transform.up, portalToPlayer) < 0)
        {
            if (cameraController.zoomState == ZoomState.ZoomOut && gameObject == portalEntity.portalExitCollider)
            {
                HandleZoomOut();
            }
            else if (cameraController.zoomState == ZoomState.ZoomIn && gameObject == portalEntity.portalEnterCollider)
            {
                HandleZoomIn(portalToPlayer);
            }
            // Cleared after any crossing, so nothing more happens until the trigger is entered
            // again.
            playerIsOverlapping = false;
        }
    }

    private void HandleZoomOut()
    {
        // Stores the portal workspace position minus the camera target in x and y, with z set to
        // 0.
        workspaceController.currentWorkspace.GetComponent<WorkspaceEntity>().lastCameraPosition =
        new Vector3(portalEntity.portalWorkspace.transform.position.x - cameraController.targetPosition.x,
                    portalEntity.portalWorkspace.transform.position.y - cameraController.targetPosition.y, 0);
        workspaceController.currentWorkspace = portalEntity.previousWorkspace;
        // TeleportTo and the transform are both set so the rig doesn't ease back.
        cameraController.TeleportTo(reciever.position);
        player.position = reciever.position;
    }

    private void HandleZoomIn(Vector3 portalToPlayer)
    {
        Vector3 lastCameraPosition = portalEntity.portalWorkspace.GetComponent<WorkspaceEntity>().lastCameraPosition;
        // A NaN offset is treated as zero.
        if (float.IsNaN(lastCameraPosition.x) || float.IsNaN(lastCameraPosition.y))
        {
            lastCameraPosition = Vector3.zero;
        }
        workspaceController.currentWorkspace = portalEntity.portalWorkspace;
        // E.g. receiver at origin, portalToPlayer (0,0,-1) and stored offset (3,4,0) give
        // (-3,-4,-1).
        Vector3 newCameraPosition = reciever.position + portalToPlayer -
            new Vector3(lastCameraPosition.x, lastCameraPosition.y, 0);
        cameraController.TeleportTo(newCameraPosition);
        player.position = newCameraPosition;
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            playerIsOverlapping = true;
            // Entering while zooming in already switches the current workspace to the portal's.
            if (cameraController.zoomState == ZoomState.ZoomIn)
            {
                workspaceController.currentWorkspace = portalEntity.portalWorkspace;
            }
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            playerIsOverlapping = false;
            // Leaving while zooming out restores the previous workspace.
            if (cameraController.zoomState == ZoomState.ZoomOut)
            {
                workspaceController.currentWorkspace = portalEntity.previousWorkspace;
            }
        }
    }

}
