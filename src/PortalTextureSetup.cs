using UnityEngine;

public class PortalTextureSetup : MonoBehaviour
{
    private PortalEntity portalEntity;
    private Camera portalCamera;
    private MeshRenderer rendererPlane;

    void Awake()
    {
        portalEntity = GetComponent<PortalEntity>();
        portalCamera = portalEntity.portalCamera;
        rendererPlane = portalEntity.portalRenderer;
    }

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        if (portalCamera.targetTexture != null)
        {
            portalCamera.targetTexture.Release();
        }
        // Render texture sized to the full display with a 24-bit depth buffer; any previous
        // texture is released first.
        portalCamera.targetTexture = new RenderTexture(Display.main.systemWidth, Display.main.systemHeight, 24);
        rendererPlane.materials[0].mainTexture = portalCamera.targetTexture;
    }

    // The texture is not owned by the scene, so it is released with the portal.
    void OnDestroy()
    {
        if (portalCamera != null && portalCamera.targetTexture != null)
        {
            portalCamera.targetTexture.Release();
        }
    }
}
