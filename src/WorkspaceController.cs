using UnityEngine;

public class WorkspaceController : MonoBehaviour
{
    public int workspaceCount = 1;
    public GameObject currentWorkspace;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
