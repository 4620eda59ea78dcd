/*
 * Integer tile coordinate with value equality, ordering, distance and arithmetic, plus helpers
 * that sort a pair of corners and classify the line between two tiles as a left or right wall.
 */
using UnityEngine;
using System;

[Serializable]
public struct TileCoord
{
    public enum eWallKind
    {
        None,
        Left,
        Right,
    }

    public TileCoord(int px, int py)
    {
        x = px;
        y = py;
    }

    public TileCoord(TileCoord coord)
    {
        x = coord.x;
        y = coord.y;
    }

    public int x;
    public int y;
    public static TileCoord ms_ZeroCoord = new TileCoord(0, 0);

    public static TileCoord zero
    {
        get { return ms_ZeroCoord; }
    }

    public bool Equals(TileCoord other)
    {
        return x == other.x && y == other.y;
    }

    /// <summary>
    /// Orders by x first and by y only on a tie, so (1,9) comes before (2,0).
    /// </summary>
    public int CompareTo(TileCoord other)
    {
        if (this.x != other.x)
            return this.x.CompareTo(other.x);

        return this.y.CompareTo(other.y);
    }

    public int SqrMagnitude(TileCoord other)
    {
        int dx = this.x - other.x;
        int dy = this.y - other.y;

        return dx * dx + dy * dy;
    }

    public float Magnitude(TileCoord other)
    {
        float diff = (float)SqrMagnitude(other);
        return Mathf.Sqrt(diff);
    }

    public override string ToString()
    {
        return String.Format("x={0},y={1}", x, y);
    }

    public TileCoord Sub(TileCoord other)
    {
        return new TileCoord(x - other.x, y - other.y);
    }

    public TileCoord Add(TileCoord other)
    {
        return new TileCoord(x + other.x, y + other.y);
    }

    /// <summary>
    /// Sorts each axis separately, so corners (4,1) and (2,3) become (2,1) and (4,3), neither of
    /// which was an input.
    /// </summary>
    static public void MinMax(ref TileCoord min, ref TileCoord max)
    {
        int minX = Mathf.Min(min.x, max.x);
        int minY = Mathf.Min(min.y, max.y);
        int maxX = Mathf.Max(min.x, max.x);
        int maxY = Mathf.Max(min.y, max.y);

        min.x = minX;
        min.y = minY;
        max.x = maxX;
        max.y = maxY;
    }

    /// <summary>
    /// Walks the shorter axis diagonally in from each corner. For start (2,2) and end (5,3),
    /// innerLen is 1, mid0 is (3,3) and mid1 is (4,2); mid0 reaches max.y, so the result is Left.
    /// With end (3,5) instead, mid0 reaches max.x and the result is Right.
    /// </summary>
    static public eWallKind GetWallKind(TileCoord start, TileCoord end, ref TileCoord mid0, ref TileCoord mid1)
    {
        TileCoord min = new TileCoord(start);
        TileCoord max = new TileCoord(end);

        MinMax(ref min, ref max);

        TileCoord diff = max.Sub(min);

        int innerLen = Mathf.Min(diff.x, diff.y);

        mid0.x = min.x + innerLen;
        mid0.y = min.y + innerLen;

        mid1.x = max.x - innerLen;
        mid1.y = max.y - innerLen;

        // Corners running down-right, such as (2,5) to (5,2), leave min equal to neither input and
        // give None, though mid0 and mid1 are still written.
        if (false == min.Equals(start) &&
            false == min.Equals(end))
            return eWallKind.None;


        // NortheastWall
        if (mid0.x == max.x)
            return eWallKind.Right;
        // NorthwestWall
        if (mid0.y == max.y)
            return eWallKind.Left;

        return eWallKind.None;
    }

    public Vector2 GetVector2()
    {
        return new Vector2(x, y);
    }

    public void SetVector2(Vector2 v)
    {
        // The casts truncate toward zero: (2.7, -1.5) becomes (2, -1).
        x = (int)v.x;
        y = (int)v.y;
    }
}
