using UnityEngine;

/// <summary>
/// Holds the references a portal links together: its camera, render surface, enter/exit triggers,
/// and the inner and outer workspaces.
/// </summary>
public class PortalEntity : MonoBehaviour
{
    public Camera portalCamera;
    public MeshRenderer portalRenderer;
    public GameObject portalEnterCollider;
    public GameObject portalExitCollider;
    public GameObject portalWorkspace;

    public GameObject previousWorkspace;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
