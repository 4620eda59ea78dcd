/*
 * Editor gizmo that outlines a square around this object as seen by the capture camera; the object
 * deactivates itself as soon as it wakes.
 */
using UnityEngine;

public class CaptureCameraCtrl : MonoBehaviour
{

    public Camera CaptureCam;

    public Color gizmoColor = Color.red;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    void OnDrawGizmos()
    {
        // Both half-extents come from pixelHeight, so the outline is a square of pixelHeight
        // pixels per side on screen, with its corners mapped back to world space.
        float WidthHalfPixel = CaptureCam.pixelHeight * 0.5f;
        float HeightHalfPixel = CaptureCam.pixelHeight * 0.5f;

        Gizmos.color = gizmoColor;

        Vector2 thisPositonForScreen = CaptureCam.WorldToScreenPoint(transform.position);

        Vector2 pos1 = CaptureCam.ScreenToWorldPoint(new Vector2(thisPositonForScreen.x - WidthHalfPixel, thisPositonForScreen.y + HeightHalfPixel));
        Vector2 pos2 = CaptureCam.ScreenToWorldPoint(new Vector2(thisPositonForScreen.x + WidthHalfPixel, thisPositonForScreen.y - HeightHalfPixel));

        Gizmos.DrawLine(pos1, new Vector2(pos2.x, pos1.y));
        Gizmos.DrawLine(pos1, new Vector2(pos1.x, pos2.y));
        Gizmos.DrawLine(pos2, new Vector2(pos1.x, pos2.y));
        Gizmos.DrawLine(pos2, new Vector2(pos2.x, pos1.y));
    }
}
