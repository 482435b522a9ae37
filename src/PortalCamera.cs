using UnityEngine;

public class PortalCamera : MonoBehaviour
{
    private Transform playerCamera;
    public Transform portal;
    public Transform otherPortal;
    private Vector3 test = new Vector3(0, 1500, 0);

    [SerializeField] private PortalEntity portalEntity;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        playerCamera = player.GetChild(0);
    }

    // Update is called once per frame
    void Update()
    {
        // Places the portal camera at the player's offset from the other portal, shifted by where
        // the camera last stood inside the target workspace.
        Vector3 offset = playerCamera.position - otherPortal.position -
            portalEntity.portalWorkspace.GetComponent<WorkspaceEntity>().lastCameraPosition;
        transform.position = portal.position + offset;
    }
}
