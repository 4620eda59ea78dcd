using System;
using System.Collections.Generic;

/// <summary>
/// 필드 타일 위의 영역 하나(바닥, 벽, 계단 등, 또는 필드 오브젝트가 차지하는 자리). 시작/끝 좌표는 끝을 포함한다.
/// 바닥은 직사각형이고, 벽은 대각선으로 올라가는 평행사변형이다(TileCoord.GetWallKind):
///  왼쪽 벽은 줄(y)마다 x가 한 칸씩 밀리고, 오른쪽 벽은 열(x)마다 y가 한 칸씩 밀린다.
/// 확장 테두리(expand edge)는 영역 바깥에 붙은 한 칸 폭의 테두리.
/// </summary>
[Serializable]
public class RsFieldAreaInfo
{
    public eRsFieldAreaKind AreaKind = eRsFieldAreaKind.None;
    public TileCoord StartCoord;
    public TileCoord EndCoord;

    [NonSerialized] public TileCoord.eWallKind WallKind = TileCoord.eWallKind.None;
    [NonSerialized] public TileCoord Mid0;
    [NonSerialized] public TileCoord Mid1;
    [NonSerialized] public int GridXCount;
    [NonSerialized] public int GridYCount;
    [NonSerialized] public int TileCount;
    [NonSerialized] public TileCoord CenterCoord;

    public RsFieldAreaInfo()
    {
    }

    public RsFieldAreaInfo(eRsFieldAreaKind kind, TileCoord start, TileCoord end)
    {
        Init(kind, start, end);
    }

    public bool AreaKindIsWall
    {
        get { return AreaKind == eRsFieldAreaKind.Wall || AreaKind == eRsFieldAreaKind.RegionWall || AreaKind == eRsFieldAreaKind.OutSideWall; }
    }

    /// <summary>
    /// 타일 그림으로 그려지는 영역(바닥, 벽, 바깥벽, 해변, 숲).
    /// </summary>
    public bool AreaKindIsImage
    {
        get
        {
            return AreaKind == eRsFieldAreaKind.Floor || AreaKind == eRsFieldAreaKind.Wall || AreaKind == eRsFieldAreaKind.OutSideWall
                || AreaKind == eRsFieldAreaKind.BeachFloor || AreaKind == eRsFieldAreaKind.ForestFloor;
        }
    }

    public void Init(eRsFieldAreaKind kind, TileCoord start, TileCoord end)
    {
        AreaKind = kind;
        StartCoord = start;
        EndCoord = end;
        Init();
    }

    /// <summary>
    /// 벽 종류, 모서리, 칸 수, 가운데를 다시 계산한다.
    /// </summary>
    public void Init()
    {
        CalculateWallKind();
    }

    /// <summary>
    /// Init과 같다: 벽 종류와 모서리에 더해 칸 수와 가운데도 구한다(RsFieldArea가 부른다).
    /// </summary>
    public void CalculateWallKind()
    {
        CalculateCorners();

        TileCoord min, max;
        GetMinMax(out min, out max);
        int dx = max.x - min.x;
        int dy = max.y - min.y;

        switch (WallKind)
        {
            case TileCoord.eWallKind.Left:
                GridXCount = dx - dy;
                GridYCount = dy + 1;
                TileCount = (dx - dy + 1) * (dy + 1);
                break;
            case TileCoord.eWallKind.Right:
                GridXCount = dx + 1;
                GridYCount = dy - dx;
                TileCount = (dx + 1) * (dy - dx + 1);
                break;
            default:
                GridXCount = dx + 1;
                GridYCount = dy + 1;
                TileCount = GridXCount * GridYCount;
                break;
        }

        CenterCoord = new TileCoord((min.x + max.x) / 2, (min.y + max.y) / 2);
    }

    /// <summary>
    /// 벽 영역이면 벽 방향과 평행사변형의 두 모서리를, 아니면 직사각형의 나머지 두 모서리((min.x,max.y), (max.x,min.y))를 구한다.
    /// </summary>
    private void CalculateCorners()
    {
        if (AreaKindIsWall)
        {
            WallKind = TileCoord.GetWallKind(StartCoord, EndCoord, ref Mid0, ref Mid1);
            return;
        }

        TileCoord min, max;
        GetMinMax(out min, out max);
        WallKind = TileCoord.eWallKind.None;
        Mid0 = new TileCoord(min.x, max.y);
        Mid1 = new TileCoord(max.x, min.y);
    }

    private void GetMinMax(out TileCoord min, out TileCoord max)
    {
        min = new TileCoord(StartCoord);
        max = new TileCoord(EndCoord);
        TileCoord.MinMax(ref min, ref max);
    }

    #region 영역 판정
    /// <summary>
    /// wallMousePick이면 벽의 세로 모서리 칸(두 벽이 만나는 반쪽 칸)은 빼고 판정한다.
    /// </summary>
    public bool CheckInArea(TileCoord coord, bool wallMousePick = false)
    {
        TileCoord min, max;
        GetMinMax(out min, out max);
        if (coord.x < min.x || coord.y < min.y || coord.x > max.x || coord.y > max.y)
            return false;

        int first, last, value;
        if (GetWallRange(coord, min, max, out first, out last, out value))
        {
            if (value < first || value > last)
                return false;
            if (wallMousePick && (value == first || value == last))
                return false;
        }
        return true;
    }

    /// <summary>
    /// 벽 칸이 그 줄(왼쪽 벽) 또는 열(오른쪽 벽)의 처음이나 끝 칸이면 true.
    /// </summary>
    public bool CheckInWallVerticalEdge(TileCoord coord, bool wallMousePick)
    {
        if (WallKind == TileCoord.eWallKind.None || !CheckInArea(coord, false))
            return false;

        TileCoord min, max;
        GetMinMax(out min, out max);
        int first, last, value;
        GetWallRange(coord, min, max, out first, out last, out value);
        return value == first || value == last;
    }

    /// <summary>
    /// 벽이면 coord가 있는 줄/열에서 벽이 차지하는 범위(first~last)와 coord의 그 방향 값을 준다.
    /// </summary>
    private bool GetWallRange(TileCoord coord, TileCoord min, TileCoord max, out int first, out int last, out int value)
    {
        int dx = max.x - min.x;
        int dy = max.y - min.y;
        switch (WallKind)
        {
            case TileCoord.eWallKind.Left:
                first = min.x + (coord.y - min.y);
                last = max.x - dy + (coord.y - min.y);
                value = coord.x;
                return true;
            case TileCoord.eWallKind.Right:
                first = min.y + (coord.x - min.x);
                last = max.y - dx + (coord.x - min.x);
                value = coord.y;
                return true;
        }
        first = last = value = 0;
        return false;
    }

    private bool IsExpandEdge(TileCoord coord)
    {
        if (CheckInArea(coord, false))
            return false;

        for (int x = -1; x <= 1; ++x)
        {
            for (int y = -1; y <= 1; ++y)
            {
                if (CheckInArea(new TileCoord(coord.x + x, coord.y + y), false))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 영역 안이거나 영역에 붙은 테두리 칸이면 true.
    /// </summary>
    public bool CheckInExpandEdge(TileCoord coord)
    {
        return CheckInArea(coord, false) || IsExpandEdge(coord);
    }

    public List<TileCoord> GetTileCoords(bool withExpandEdge = false, bool wallMousePick = false)
    {
        List<TileCoord> coords = new List<TileCoord>();
        TileCoord min, max;
        GetMinMax(out min, out max);
        int ring = withExpandEdge ? 1 : 0;

        for (int y = min.y - ring; y <= max.y + ring; ++y)
        {
            for (int x = min.x - ring; x <= max.x + ring; ++x)
            {
                TileCoord coord = new TileCoord(x, y);
                if (CheckInArea(coord, wallMousePick) || (withExpandEdge && IsExpandEdge(coord)))
                    coords.Add(coord);
            }
        }
        return coords;
    }

    public List<TileCoord> GetExpandEdgeTileCoords()
    {
        List<TileCoord> coords = new List<TileCoord>();
        TileCoord min, max;
        GetMinMax(out min, out max);

        for (int y = min.y - 1; y <= max.y + 1; ++y)
        {
            for (int x = min.x - 1; x <= max.x + 1; ++x)
            {
                TileCoord coord = new TileCoord(x, y);
                if (IsExpandEdge(coord))
                    coords.Add(coord);
            }
        }
        return coords;
    }

    /// <summary>
    /// 벽 칸을 그 벽이 서 있는 바닥 줄의 칸으로 옮긴다. 벽이 아니면 그대로.
    /// </summary>
    public TileCoord GetFloorCoord(TileCoord coord)
    {
        TileCoord min, max;
        GetMinMax(out min, out max);
        switch (WallKind)
        {
            case TileCoord.eWallKind.Left:
                return new TileCoord(coord.x - (coord.y - min.y), min.y);
            case TileCoord.eWallKind.Right:
                return new TileCoord(min.x, coord.y - (coord.x - min.x));
        }
        return coord;
    }
    #endregion

    #region 타일 상태
    private eRsTileStatus WallStatus
    {
        get { return (WallKind == TileCoord.eWallKind.Right) ? eRsTileStatus.RoomWallRight : eRsTileStatus.RoomWallLeft; }
    }

    /// <summary>
    /// 영역 종류에 맞는 상태를 영역 안 칸에 더한다.
    /// </summary>
    public void ApplyInArea(ref eRsTileStatus status)
    {
        switch (AreaKind)
        {
            case eRsFieldAreaKind.Floor: status |= eRsTileStatus.RoomFloor; break;
            case eRsFieldAreaKind.Wall: status |= WallStatus; break;
            case eRsFieldAreaKind.Stair: status |= eRsTileStatus.Stair; break;
            case eRsFieldAreaKind.Door: status |= eRsTileStatus.Door; break;
            case eRsFieldAreaKind.OutSideWall: status |= eRsTileStatus.OutsideWall; break;
            case eRsFieldAreaKind.BeachFloor: status |= eRsTileStatus.Beach; break;
            case eRsFieldAreaKind.ForestFloor: status |= eRsTileStatus.Forest; break;
            case eRsFieldAreaKind.Fishery: status |= eRsTileStatus.Fishery; break;
        }
    }

    /// <summary>
    /// 방 바닥/벽에 붙은 테두리 칸에 '옆' 상태를 더한다(바깥 오브젝트가 방에 붙지 못하게).
    /// </summary>
    public void ApplyInExpandEdge(ref eRsTileStatus status)
    {
        switch (AreaKind)
        {
            case eRsFieldAreaKind.Floor: status |= eRsTileStatus.RoomFloorSide; break;
            case eRsFieldAreaKind.Wall: status |= (WallKind == TileCoord.eWallKind.Right) ? eRsTileStatus.RoomWallRightSide : eRsTileStatus.RoomWallLeftSide; break;
            case eRsFieldAreaKind.OutSideWall: status |= eRsTileStatus.OutsideWall; break;
        }
    }

    /// <summary>
    /// 오브젝트가 차지한 칸 상태: 카펫은 Carpet, 벽 오브젝트는 그 벽 쪽, 나머지는 바닥을 차지한다.
    /// </summary>
    public void ApplyInObject(ref eRsTileStatus status, eRsFieldObjectKind objectKind)
    {
        if (objectKind == eRsFieldObjectKind.Carpet)
            status |= eRsTileStatus.Carpet;
        else if (WallKind != TileCoord.eWallKind.None)
            status |= WallStatus;
        else
            status |= eRsTileStatus.RoomFloor;
    }

    public void ApplyStatus(TileCoord coord, ref eRsTileStatus status)
    {
        if (CheckInArea(coord, false))
            ApplyInObject(ref status, eRsFieldObjectKind.None);
    }
    #endregion
}
