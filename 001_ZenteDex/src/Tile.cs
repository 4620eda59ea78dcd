/*
 * Serializable per-tile record of grid position, rendering data and what sits on the tile.
 */
using UnityEngine;

[System.Serializable]
public class Tile
{
    public int tileNumber;

    public Vector2 size;
    public Vector3 position;

    public TileCoord coordinate;

    public int spriteDepth;

    public bool isItemOn = false;

    public bool isCanPutOnObejct = false;

    public GameObject onObject = null;


    public bool isCarpetOn = false;

    public GameObject onCarpetObject = null;

    public double ownItemId;

    protected bool isPressFloor = false;

    protected TileCoord mFloorCoordinate;
    public TileCoord FloorCoordinate
    {
        get { return mFloorCoordinate; }
        set { mFloorCoordinate = value; }
    }

    public string spriteName = string.Empty;

    public TileType tileType = TileType.FLOOR;

    /// <summary>
    /// Only a placed object blocks walking; a carpet in onCarpetObject or the isItemOn flag does
    /// not change the result.
    /// </summary>
    public bool IsWalkable
    {
        get
        {
            if (this.onObject != null)
                return false;

            return true;
        }
    }

}
