/*
 * Integer grid offset: the second constructor turns a tile coordinate into one relative to a start
 * tile, so tile (5,7) with start (2,3) gives (3,4).
 */
using UnityEngine;

public struct ArrayCoord
{

    public ArrayCoord(int px, int py)
    {
        x = px;
        y = py;
    }

    public ArrayCoord(TileCoord coord, TileCoord startCoord)
    {
        x = coord.x - startCoord.x;
        y = coord.y - startCoord.y;
    }

    public int x;
    public int y;
    public static ArrayCoord ms_ZeroCoord = new ArrayCoord(0, 0);

    public static ArrayCoord zero
    {
        get { return ms_ZeroCoord; }
    }

    /// <summary>
    /// The squared distance stays in integers and takes no square root.
    /// </summary>
    public int SqrMagnitude(ArrayCoord other)
    {
        int dx = this.x - other.x;
        int dy = this.y - other.y;

        return dx * dx + dy * dy;
    }

}
