/*
 * Places a tutorial arrow over a field tile in NGUI space. Each frame, Update converts myCoord to
 * a world position through the field tile manager, adds the world-space offset, zeroes z and
 * converts the result for NGUI, so the arrow keeps following the tile. The other setters flip,
 * rotate or show the arrow.
 */
using UnityEngine;

public class RsTutorialArrowCtrl : MonoBehaviour
{
    public GameObject ArrowObject;

    /// <summary>
    /// The tile the arrow points at. Update reads it again every frame, so a coordinate passed
    /// straight to SetCoord lasts only until the next frame unless myCoord is changed too.
    /// </summary>
    public TileCoord myCoord;
    private bool isAttatchField = false;

    /// <summary>
    /// Holds only x and y of the tile's world position; z is dropped here and set to 0 later
    /// anyway.
    /// </summary>
    public Vector2 targetPos = Vector3.zero;
    public Vector2 offset = Vector2.zero;

    /* -------------------------------------------------------------------------
        OnUpdate
    ------------------------------------------------------------------------- */
    void Update()
    {
        SetCoord(myCoord);
    }

    /* -------------------------------------------------------------------------
        SetCoord
    ------------------------------------------------------------------------- */
    public void SetCoord(TileCoord coord)
    {
        targetPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(coord);

        SetPosition(targetPos);
    }

    /* -------------------------------------------------------------------------
        SetPosition
    ------------------------------------------------------------------------- */
    public void SetPosition(Vector3 pos)
    {
        // Example: a world position (2, 3, 5) with offset (0.5, -1) becomes (2.5, 2, 0) before
        // conversion.
        Vector3 pos1 = pos;

        pos1.x += offset.x;
        pos1.y += offset.y;
        pos1.z = 0;

        transform.position = RsUtil.CalcWorldToNgui(pos1);
    }

    /* -------------------------------------------------------------------------
        SetAttatchField
    ------------------------------------------------------------------------- */
    public void SetAttatchField(bool flag)
    {
        isAttatchField = flag;
    }

    /* -------------------------------------------------------------------------
        SetActive
    ------------------------------------------------------------------------- */
    public void SetActive(bool flag)
    {
        gameObject.SetActive(flag);
    }

    /* -------------------------------------------------------------------------
        SetOffset
    ------------------------------------------------------------------------- */
    public void SetOffset(Vector2 mOffset)
    {
        // The offset is kept in world space; SetPosition adds it before converting to NGUI space.
        offset = mOffset;
    }

    /* -------------------------------------------------------------------------
        SetDirection
    ------------------------------------------------------------------------- */
    public void SetDirection(TArrowDirection direction)
    {
        switch (direction)
        {
            case TArrowDirection.LEFT:
                // LEFT sets x scale to 1 and RIGHT sets it to -1, mirroring the arrow
                // horizontally; any other direction leaves the scale unchanged.
                transform.localScale = new Vector3(1, transform.localScale.y, transform.localScale.z);
                break;

            case TArrowDirection.RIGHT:
                transform.localScale = new Vector3(-1, transform.localScale.y, transform.localScale.z);
                break;
        }
    }

    /* -------------------------------------------------------------------------
        SetArrowAngle
    ------------------------------------------------------------------------- */
    public void SetArrowAngle(float ang)
    {
        // The rotation is replaced, not added to, so the angle is absolute degrees about the z
        // axis.
        transform.rotation = Quaternion.Euler(0, 0, ang);
    }
}
