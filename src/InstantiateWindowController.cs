/*
 * On key 1, spawns a window prefab zOffeset units along the camera's forward axis and parents it
 * to mainWorkspace.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstantiateWindowController : MonoBehaviour
{
    private Vector3 lastInstantiatedPosition = new Vector3(0, ceilingIncrement, 0);

    public Camera mainCamera;
    public GameObject mainWorkspace;
    public List<GameObject> windows;
    private WorkspaceController workspaceController
    {
        get { return GetComponent<WorkspaceController>(); }
    }

    const int ceilingIncrement = 2000;

    [SerializeField] private float zOffeset;

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            Vector3 screenCentre = mainCamera.transform.position + mainCamera.transform.forward * zOffeset;
            // Uses the second entry, so windows needs at least two; rotation is identity, not the
            // camera's.
            GameObject go = Instantiate(windows[1], screenCentre, Quaternion.identity);
            // Passing true keeps the spawn position in world space.
            go.transform.SetParent(mainWorkspace.transform, true);
        }
    }
}
