using UnityEngine;

/// <summary>
/// Per-workspace state: the floor that bounds camera height and the camera offset saved on leaving.
/// </summary>
public class WorkspaceEntity : MonoBehaviour
{
    public Vector3 lastCameraPosition;
    public GameObject floor;
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
