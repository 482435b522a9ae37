/*
 * Resizes the clicked non-ground collider's object from the edge nearest the click. A left click
 * raycasts, picks the side by comparing the local hit's x and y, and records mouse, scale and
 * position at drag start. While the button is held, ResizeWindow projects the mouse onto the plane
 * z = window z, rescales along one axis and shifts the centre so the opposite edge stays put.
 */
using UnityEngine;
using UnityEngine.InputSystem;
public class WindowResizing : MonoBehaviour
{
    public Camera mainCamera;
    private bool isResizing = false;
    private Sides side;
    private Vector3 startMousePos;
    private Vector3 initialScale;
    private Vector3 startBounds;
    private Vector3 initialPos;
    private GameObject window;
    private Vector3 dragStartPosition;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out RaycastHit hit) && !hit.collider.CompareTag("Ground"))
            {
                window = hit.collider.gameObject;

                Vector3 localHit = window.transform.InverseTransformPoint(hit.point);

                // E.g. local hit (0.4, 0.1) gives Right; equal magnitudes fall to Top or Bottom.
                if (Mathf.Abs(localHit.x) > Mathf.Abs(localHit.y))
                {
                    side = localHit.x > 0 ? Sides.Right : Sides.Left;
                }
                else
                {
                    side = localHit.y > 0 ? Sides.Top : Sides.Bottom;
                }

                Debug.Log($"Clicked {side} side of {window.name}");

                startMousePos = Input.mousePosition;
                dragStartPosition = GetMouseWorldOnPlane(window.transform.position.z);
                initialScale = window.transform.localScale;
                initialPos = window.transform.position;

                isResizing = true;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            isResizing = false;
        }

        if (isResizing)
        {
            ResizeWindow(window);
        }
    }

    /// <summary>
    /// Returns Vector3.zero when the ray misses the plane.
    /// </summary>
    public Vector3 GetMouseWorldOnPlane(float zValue)
    {
        Plane plane = new Plane(Vector3.forward, new Vector3(0, 0, zValue));
        Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
        if (plane.Raycast(ray, out float enter)) return ray.GetPoint(enter);
        return Vector3.zero;
    }

    private void ResizeWindow(GameObject window)
    {
        Vector3 newScale = initialScale;
        Vector3 newPos = initialPos;

        Vector3 ogSize = window.GetComponent<Collider>().bounds.size;
        // Dividing current bounds by current scale gives the unscaled size, and multiplying by the
        // start scale gives the size at drag start.
        Vector3 startSize = new Vector3(ogSize.x / window.transform.localScale.x * initialScale.x,
                ogSize.y / window.transform.localScale.y * initialScale.y,
                0);

        Vector3 worldDelta = GetMouseWorldOnPlane(window.transform.position.z) - dragStartPosition;
        Vector3 mod = Vector3.zero;
        switch (side)
        {
            case Sides.Left:
                // Fraction of the starting width: with width 4, dragging the left edge 1 unit left
                // gives 0.25 and scale times 1.25.
                mod.x = -worldDelta.x / startSize.x;
                newScale.x = initialScale.x * (1 + mod.x);
                // The centre moves half the width change toward the dragged edge; unscaled width 2
                // and scale 2 to 2.5 shift it 0.5 left.
                newPos.x = initialPos.x - ((ogSize.x / window.transform.localScale.x / 2) * (newScale.x - initialScale.x));
                break;
            case Sides.Right:
                mod.x = worldDelta.x / startSize.x;
                newScale.x = initialScale.x * (1 + mod.x);
                newPos.x = initialPos.x + ((ogSize.x / window.transform.localScale.x / 2) * (newScale.x - initialScale.x));
                break;
            case Sides.Top:
                mod.y = worldDelta.y / startSize.y;
                newScale.y = initialScale.y * (1 + mod.y);
                newPos.y = initialPos.y + ((ogSize.y / window.transform.localScale.y / 2) * (newScale.y - initialScale.y));
                break;
            case Sides.Bottom:
                mod.y = -worldDelta.y / startSize.y;
                newScale.y = initialScale.y * (1 + mod.y);
                newPos.y = initialPos.y - ((ogSize.y / window.transform.localScale.y / 2) * (newScale.y - initialScale.y));
                break;
        }
        // A drag that reaches or passes the opposite edge keeps the last size.
        if (newScale.x <= 0f || newScale.y <= 0f) return;

        window.transform.localScale = newScale;
        window.transform.position = newPos;
    }
}

public enum Sides
{
    Left,
    Right,
    Top,
    Bottom
}
