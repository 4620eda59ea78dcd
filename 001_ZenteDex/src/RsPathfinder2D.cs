/*
 * Builds a grid of nodes from a flat, row-major array of tile infos, marks which tiles each kind
 * of mover can enter, and answers path and line-of-sight queries on that grid. Create2DMap must
 * run first, because it fixes the width, height and origin that every ID conversion uses;
 * SettingWalkables then fills the walkable flags, and only after that do FindPath and the line
 * queries give meaningful results. FindPath runs A* over the grid using a binary min-heap keyed on
 * F, then shortens the node chain with Bresenham line checks into straight segments. The last
 * search's paths are also kept for editor gizmo drawing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#region "Class RsPathfinder2D"
public class RsPathfinder2D : MonoBehaviour
{
    /// <summary>
    /// Each tile is split into 4 sub-steps per axis for the Bresenham walk, so a line is sampled
    /// four times per tile and tiles it only clips are also checked.
    /// </summary>
    private const int BresenhamDivCount = 4; // 브레지마 알고리즘 검사시 4 로 나누어서 검사한다.

    /// <summary>
    /// Editor gizmo switches; the walkable colour key and the path lines are drawn by OnDrawGizmos.
    /// </summary>
    public bool DrawWalkableGizmo;
    public bool DrawFindPathGizmo = true;
    public bool DrawCrossPathGizmo;
    public bool DebugPauseModeAtPathFind;
    /// <summary>
    /// Indexed as Map[x, y]; the node at (x, y) has ID x + y * CreateWidth, the same index as its
    /// entry in the tile info array.
    /// </summary>
    private RsNode[,] Map;
    private int CreateWidth;
    private int CreateHeight;
    public int HeuristicAggression;
    public bool MoveDiagonal;
    public bool DrawMapInEditor;
    /// <summary>
    /// Tile coordinate of the grid element at array index (0, 0); tile and array coordinates differ
    /// by this origin.
    /// </summary>
    private TileCoord StartCoord = default(TileCoord);

    /// <summary>
    /// Both arrays are indexed by node ID rather than packed; a non-null slot means that node is
    /// currently on that list during a search.
    /// </summary>
    private RsNode[] openList;
    private RsNode[] closedList;
    private RsNode startNode;
    private RsNode endNode;
    private RsNode currentNode;

    // DEBUG
    protected List<int> DebugFirstPathIDs = new List<int>();
    /// <summary>
    /// Filled by FindPath for the gizmo: the raw A* chain and the simplified segments keyed by
    /// waypoint ID.
    /// </summary>
    protected Dictionary<int, List<int>> DebugFinalPathIDs = new Dictionary<int, List<int>>();

    /// <summary>
    /// Binary min-heap on F. Each open node's sortedIndex holds its current slot here, and every
    /// swap must update both entries so that BHSortNode can find a node without searching.
    /// </summary>
    private List<RsNodeSearch> sortedOpenList = new List<RsNodeSearch>();

    /// <summary>
    /// Static scratch storage for the line walks, shared by every instance; each line method clears
    /// it on entry, and the dictionary keeps a tile from being listed twice.
    /// </summary>
    private static Dictionary<int, bool> templineIDDic = new Dictionary<int, bool>();
    private static List<int> templineIDs = new List<int>();

    /// <summary>
    /// Rebuilds the grid from scratch. The ArrayCoord built from the two corners is taken as width
    /// and height, and infoArray must hold exactly width * height entries in row-major order. On
    /// either error the method logs and returns, leaving the previous grid, origin and lists
    /// unchanged.
    /// </summary>
    public void Create2DMap(TileCoord startCoord, TileCoord endCoord, RsFieldTileInfo[] infoArray)
    {
        ArrayCoord gapCoord = new ArrayCoord(endCoord, startCoord);
        // A zero or negative extent on either axis would give an empty or invalid grid, so the
        // build is refused.
        if (gapCoord.x <= 0 || gapCoord.y <= 0)
        {
            RsDebug.LogError(eRsDebug.PathFinder, this, "RsPathfinder2D.Create2DMap Error !!! < gapCoord.x = {0}, gapCoord.y = {1} >");
            return;
        }

        if (infoArray == null || infoArray.Length != (gapCoord.x * gapCoord.y))
        {
            RsDebug.LogError(eRsDebug.PathFinder, this, "RsPathfinder2D.Create2DMap Error !!! < posArray is wrong!!! >");
            return;
        }

        // The origin is stored only after both checks pass, so a rejected call cannot shift the ID
        // mapping of the existing grid.
        StartCoord = startCoord;

        CreateWidth = gapCoord.x;
        CreateHeight = gapCoord.y;
        int pathNodelistSize = CreateWidth * CreateHeight;

        // Walkable flags are not set here; SettingWalkables must follow before searching, or every
        // tile keeps whatever the node constructor leaves.
        Map = new RsNode[CreateWidth, CreateHeight];
        SetListsSize(pathNodelistSize);

        // Row-major fill: with width 5, array position (2, 3) gets ID 17 and takes
        // infoArray[17].position.
        for (int z = 0; z < CreateHeight; z++)
        {
            for (int x = 0; x < CreateWidth; x++)
            {
                int index = MakeIDByArrayCoord(x, z);
                Map[x, z] = new RsNode(x, z, index, infoArray[index].position);
            }
        }
    }

    /// <summary>
    /// Converts a tile coordinate to a node ID relative to StartCoord. Only the lower bound is
    /// checked, so a coordinate past the far edge yields an ID beyond the grid, which GetNode later
    /// rejects by returning null.
    /// </summary>
    public int MakeIDByTileCoord(TileCoord coord)
    {
        ArrayCoord gapCoord = new ArrayCoord(coord, StartCoord);
        // If ArrayCoord reports less than zero on either axis, the coordinate is logged and mapped
        // to ID 0.
        if (gapCoord.x < 0 || gapCoord.y < 0)
        {
            RsDebug.LogError(eRsDebug.PathFinder, this, "RsPathfinder2D.MakeIDByArrayCoord Error !!! < gapCoord.x = {0}, gapCoord.y = {1} >", coord.x, coord.y);
            return 0;
        }
        return MakeIDByArrayCoord(gapCoord.x, gapCoord.y);
    }
    /// <summary>
    /// Row-major ID: for width 5, (2, 3) gives 2 + 3 * 5 = 17. No range check is done here.
    /// </summary>
    public int MakeIDByArrayCoord(int x, int y)
    {
        return x + y * CreateWidth;
    }

    /// <summary>
    /// Inverse of MakeIDByArrayCoord: with width 5, ID 17 gives 17 % 5 = 2 and 17 / 5 = 3. A zero
    /// width (no grid built) is logged and mapped to the zero coordinate to avoid division by zero.
    /// </summary>
    public ArrayCoord MakeArrayCoordByID(int id)
    {
        if (CreateWidth > 0)
            return new ArrayCoord(id % CreateWidth, id / CreateWidth);

        RsDebug.LogError(eRsDebug.PathFinder, this, "RsPathfinder2D.MakeArrayCoordByID Error !!! < CreateWidth <= 0 >");
        return ArrayCoord.zero;
    }

    /// <summary>
    /// Same split as MakeArrayCoordByID with StartCoord added back, so ID 17 on a grid whose origin
    /// is (10, 20) gives tile (12, 23).
    /// </summary>
    public TileCoord MakeTileCoordByID(int id)
    {
        if (CreateWidth > 0)
            return new TileCoord(id % CreateWidth + StartCoord.x, id / CreateWidth + StartCoord.y);

        RsDebug.LogError(eRsDebug.PathFinder, this, "RsPathfinder2D.MakeTileCoordByID Error !!! < CreateWidth <= 0 >");
        return TileCoord.zero;
    }

    /// <summary>
    /// Must be called after Create2DMap with an array of the same size and layout. Every tile's
    /// flags are rebuilt from None, so flags from an earlier call never survive, and each node's
    /// position is refreshed too.
    /// </summary>
    public void SettingWalkables(RsFieldTileInfo[] infoArray)
    {
        if (infoArray == null || infoArray.Length != (CreateWidth * CreateHeight))
        {
            RsDebug.LogError(eRsDebug.PathFinder, this, "RsPathfinder2D.SettingWalkables Error !!! < posArray is wrong!!!");
            return;
        }

        for (int z = 0; z < CreateHeight; z++)
        {
            for (int x = 0; x < CreateWidth; x++)
            {
                int index = MakeIDByArrayCoord(x, z);
                // Flags are cleared first because the bits below are OR-ed in; without the reset,
                // a tile that became blocked would stay walkable.
                Map[x, z].walkable = eRsWalkableKind.None;

                if (infoArray[index].IsWalkable(eRsWalkableKind.CharObject))
                    Map[x, z].walkable |= eRsWalkableKind.CharObject;
                if (infoArray[index].IsWalkable(eRsWalkableKind.FieldObject))
                    Map[x, z].walkable |= eRsWalkableKind.FieldObject;

                Map[x, z].position = infoArray[index].position;
            }
        }

        // FieldObject2 셋팅
        for (int z = 0; z < CreateHeight; ++z)
        {
            // Second pass: a tile gets FieldObject2 only when it and its right, upper and
            // upper-right neighbours are all FieldObject-walkable, i.e. the whole 2x2 block
            // anchored at it is clear. Tiles in the last row or column have no full block, so they
            // are skipped and never get this flag.
            if (z == CreateHeight - 1)
                continue;
            for (int x = 0; x < CreateWidth; ++x)
            {
                if (x == CreateWidth - 1)
                    continue;
                if ((Map[x, z].walkable & eRsWalkableKind.FieldObject) != eRsWalkableKind.FieldObject)
                    continue;
                if ((Map[x + 1, z].walkable & eRsWalkableKind.FieldObject) != eRsWalkableKind.FieldObject)
                    continue;
                if ((Map[x, z + 1].walkable & eRsWalkableKind.FieldObject) != eRsWalkableKind.FieldObject)
                    continue;
                if ((Map[x + 1, z + 1].walkable & eRsWalkableKind.FieldObject) != eRsWalkableKind.FieldObject)
                    continue;
                Map[x, z].walkable |= eRsWalkableKind.FieldObject2;
            }
        }
    }

	/// <summary>
	/// Both lists are sized to the tile count so any node ID can be used directly as an index.
	/// </summary>
	private void SetListsSize(int size)
    {
        openList = new RsNode[size];
        closedList = new RsNode[size];
    }

    /// <summary>
    /// Returns the grid node for an ID, or null when no grid exists or the ID lies outside 0 ..
    /// width * height - 1.
    /// </summary>
    public RsNode GetNode(int id)
    {
        ArrayCoord arrayCoord = MakeArrayCoordByID(id);
        if (Map != null && 0 <= id && id < Map.Length)
            return Map[arrayCoord.x, arrayCoord.y];
        return null;
    }

    /// <summary>
    /// Tile-coordinate front end; a start or end outside the grid makes GetNode fail and the search
    /// returns false.
    /// </summary>
    public bool FindPath(eRsWalkableKind kind, TileCoord startCoord, TileCoord endCoord, out Dictionary<int, List<int>> resultPaths)
    {
        return FindPath(kind, MakeIDByTileCoord(startCoord), MakeIDByTileCoord(endCoord), out resultPaths);
    }
    /// <summary>
    /// Returns false with an empty dictionary when either endpoint is outside the grid or the open
    /// heap runs dry before the goal is reached. On success each key of resultPaths is a waypoint
    /// ID. Its value lists the tile IDs crossed on the straight walkable line from that waypoint to
    /// the next one, starting with the waypoint itself, or is null when no later point can be
    /// reached in a straight line.
    /// </summary>
    public bool FindPath(eRsWalkableKind kind, int startID, int endID, out Dictionary<int, List<int>> resultPaths)
    {
        // DEBUG
        DebugFirstPathIDs.Clear();
        DebugFinalPathIDs.Clear();

        // Created before any early return, so callers always receive a non-null dictionary.
        resultPaths = new Dictionary<int, List<int>>();

        startNode = GetNode(startID);
        endNode = GetNode(endID);
        if (startNode == null || endNode == null)
            return false;

        List<int> resultPath = new List<int>();

        // Both arrays have the same length, so clearing the closed list by the open list's length
        // covers all of it.
        System.Array.Clear(openList, 0, openList.Length);//Clear main node list
        System.Array.Clear(closedList, 0, openList.Length);//Clear closed node list
        if (sortedOpenList.Count > 0)
            sortedOpenList.Clear();//Clear sorted queue

        // The start node is placed by its ID so that BHInsertNode can record its heap slot through
        // openList.
        openList[startNode.ID] = startNode;//Place the starting node on the open list
        //Add node so it's on the sorted queue
        BHInsertNode(new RsNodeSearch(startNode.ID, startNode.F));

        bool pathFound = false;
        // Each pass pops the lowest-F node, closes it, and expands its neighbours until the goal
        // itself is popped.
        while (pathFound == false)
        {
            if (sortedOpenList.Count == 0)
            {
                RsDebug.LogWarning(eRsDebug.PathFinder, "Empty Openlist, closedList");
                return false;
            }

            // The heap returns a node ID, which doubles as the index into openList.
            int i = BHGetLowest();
            currentNode = openList[i];

            //Move currentnode to closedList and remove from openList
            closedList[currentNode.ID] = currentNode;
            openList[i] = null;

            // The goal counts as found only when it is popped from the heap, not when it is first
            // reached as a neighbour, so any cheaper route found in between is still used.
            if (currentNode.ID == endNode.ID)//goal found
            {
                pathFound = true;
            }
            else//goal not found
            {
                if (MoveDiagonal == true)
                    NeighbourCheck(kind);
                else
                    NonDiagonalNeighborCheck(kind);
            }
        }

        // Walks parent links back from the goal. The links belong to the copies made during
        // neighbour expansion, not to the Map nodes, which keeps Map unchanged between searches.
        while (currentNode.parent != null)//Resolve the path
        {
            resultPath.Add(currentNode.ID);
            currentNode = currentNode.parent;
        }

        // The loop stops at the node with no parent and does not add it, so the start ID is
        // appended here before the list is reversed into start-to-goal order.
        resultPath.Add(startID);//Add the starting node

        resultPath.Reverse();

        // The loop had already added the goal's ID, so after this the list ends with endID twice.
        // For example, adjacent start and end give [start, end, end], and start equal to end gives
        // [start, end].
        resultPath.Add(endID);

        DebugFirstPathIDs = new List<int>(resultPath);

        // Chains of three or more IDs are simplified. From each waypoint, the farthest later path
        // point that a walkable straight line can reach becomes the next waypoint.
        if (resultPath.Count > 2)
        {
            int[] path = resultPath.ToArray();
            int i = 0;
            // The index advances by jumping to the reached point, or by one when no line works.
            // The last index has no later points, so its key is always stored with null and the
            // loop ends.
            while (i <= path.Length - 1)
            {
                int x = path[i];
                bool findNext = false;
                List<int> crossPaths = new List<int>();

                // Candidates are tried from the far end backwards, so the first success is the
                // longest straight segment from this waypoint.
                for (int j = path.Length - 1; j > i; j--)
                {
                    if (IsBresenhamLine_WalkableCheck(kind, x, path[j], ref crossPaths))
                    {
                        findNext = true;
                        i = j; // 다음 구간은 j 에서 시작한다.
                        break;
                    }
                }
                // The line walk reuses crossPaths and clears it on each try, so a copy is stored
                // here.
                if (findNext)
                {
                    resultPaths[x] = new List<int>(crossPaths);
                    DebugFinalPathIDs[x] = new List<int>(crossPaths); // DEBUG
                }
                else
                {
                    // A null value marks a waypoint with no straight connection onward, which
                    // includes the final point.
                    resultPaths[x] = null;
                    DebugFinalPathIDs[x] = null; // DEBUG

                    i++; // 길이 없을때만...
                }
            }
        }
        else // 경로 계산이 단답일때
        {
            // With two or fewer IDs there is nothing to shorten, so each ID maps to an empty list.
            // Because the two IDs can be equal, the result may then hold a single key.
            foreach (int id in resultPath)
            {
                resultPaths[id] = new List<int>();
                DebugFinalPathIDs[id] = new List<int>(); // DEBUG
            }
        }

        return true;
    }

    /// <summary>
    /// Converts through StartCoord the same way as MakeIDByTileCoord, so tiles off the grid report
    /// false.
    /// </summary>
    public bool IsWalkable(eRsWalkableKind kind, TileCoord tileCoord)
    {
        ArrayCoord arrayCoord = new ArrayCoord(tileCoord, StartCoord);
        return IsWalkable(kind, arrayCoord.x, arrayCoord.y);
    }
    /// <summary>
    /// Every bit in kind must be set on the tile, so a combined kind such as CharObject |
    /// FieldObject needs both. Passing None returns true for any tile on the grid, and coordinates
    /// outside the grid return false.
    /// </summary>
    public bool IsWalkable(eRsWalkableKind kind, int x, int y)
    {
        if (0 <= x && x < CreateWidth && 0 <= y && y < CreateHeight)
        {
            return (Map[x, y].walkable & kind) == kind ? true : false;
        }
        return false;
    }

    /// <summary>
    /// Walks a Bresenham line from startID to endID and returns false as soon as it meets a tile
    /// that is not walkable for kind. On success lineIDs holds each tile crossed once, ordered from
    /// startID toward endID. The caller's list is cleared first, so whatever it held before is
    /// lost.
    /// </summary>
    private bool IsBresenhamLine_WalkableCheck(eRsWalkableKind kind, int startID, int endID, ref List<int> lineIDs)
    {
        lineIDs.Clear();
        templineIDDic.Clear();

        //Bresenham LineCheck사용
        ArrayCoord start = MakeArrayCoordByID(startID);
        ArrayCoord end = MakeArrayCoordByID(endID);

        //이위치에서 갈 수 없는 곳인가?
        if (!IsWalkable(kind, start.x, start.y))
            return false;

        int dx, dy, e, incE, incNE, step, t;
        // The start tile goes in first, so in the reversed cases later tiles are inserted after
        // it, at index 1.
        int txy = MakeIDByArrayCoord(start.x, start.y);
        if (!templineIDDic.ContainsKey(txy))
        {
            lineIDs.Add(txy);
            templineIDDic[txy] = true;
        }

        // Coordinates are scaled by 4 and each step is divided back by 4, giving four samples per
        // tile. For example, start (0, 0) and end (2, 0) scale to x 0..8; t runs 0..7, which gives
        // tiles 0 and 1, so tile 2 is not visited when walking in this direction.
        start.x *= BresenhamDivCount;
        start.y *= BresenhamDivCount;
        end.x *= BresenhamDivCount;
        end.y *= BresenhamDivCount;
        dx = System.Math.Abs(end.x - start.x);
        dy = System.Math.Abs(end.y - start.y);

        //x 측으로 완만하거나 혹은 수평한 선을 그리는 경우
        if (dy <= dx)
        {
            // start > end 일경우 start <-> end 바꾸어 준다.
            incE = 2 * dy;
            // Standard integer Bresenham increments for a shallow line: the error grows by incE on
            // a straight step and by incNE when y also steps.
            incNE = 2 * (dy - dx);
            bool reverseLineIDs = false;
            // The walk always runs from smaller to larger x. When the ends are swapped, tiles are
            // found from the endID side first, so each new tile is inserted at index 1 to keep the
            // list ordered from startID. With start tile S, tiles e1 then e2 give [S, e2, e1].
            if (end.x < start.x)
            {
                //변경						
                t = start.x;
                start.x = end.x;
                end.x = t;
                t = start.y;
                start.y = end.y;
                end.y = t;
                reverseLineIDs = true;
            }

            // step moves y toward the end's y; for a horizontal line it is -1 but never used,
            // because the error term then never becomes non-negative.
            if (start.y < end.y)
                step = 1;
            else
                step = -1;

            // Initial decision value: a non-negative error means the ideal line has passed the
            // midpoint, so y steps this round.
            e = 2 * dy - dx;

            // t < end.x stops one sub-step short of the scaled end, which is why the far tile is
            // reached in one direction but not the other, as traced above.
            for (t = start.x; t < end.x; ++t)
            {
                if (0 > e)
                {
                    e += incE;
                }
                else
                {
                    e += incNE;
                    start.y += step;
                }

                // Integer division maps the sub-step back to a tile; coordinates here are
                // non-negative grid indices, so it rounds down.
                int tx = t / BresenhamDivCount;
                int ty = start.y / BresenhamDivCount;

                //이위치에서 갈 수 없는 곳인가?
                if (!IsWalkable(kind, tx, ty))
                    return false;

                int mid = MakeIDByArrayCoord(tx, ty);
                // Several sub-steps fall in the same tile, and the dictionary keeps each tile only
                // once.
                if (!templineIDDic.ContainsKey(mid))
                {
                    if (reverseLineIDs && lineIDs.Count > 0)
                        lineIDs.Insert(1, mid); // start 는 이미 넣었으므로 start+1 에 넣는다.		
                    else
                        lineIDs.Add(mid);
                    templineIDDic[mid] = true;
                }
            }
        }
        //y측으로 완만하게 혹은 수직한 선을 그리는 경우
        else
        {
            // Steep case: the same algorithm with the roles of x and y exchanged, iterating over
            // y.
            incE = 2 * dx;
            incNE = 2 * (dx - dy);
            bool reverseLineIDs = false;

            // Swaps so the walk runs from smaller to larger y, with the same index-1 insertion to
            // keep the list ordered from startID.
            if (end.y < start.y)
            {

                t = start.y;
                start.y = end.y;
                end.y = t;
                t = start.x;
                start.x = end.x;
                end.x = t;
                reverseLineIDs = true;
            }

            if (start.x < end.x)
                step = 1;
            else
                step = -1;

            // Decision value for the steep case; x steps toward the end whenever it is
            // non-negative.
            e = 2 * dx - dy;

            for (t = start.y; t < end.y; ++t)
            {
                if (0 > e)
                {
                    e += incE;
                }
                else
                {
                    e += incNE;
                    start.x += step;
                }

                int tx = start.x / BresenhamDivCount;
                int ty = t / BresenhamDivCount;

                //이위치에서 갈 수 없는 곳인가?
                if (!IsWalkable(kind, tx, ty))
                    return false;

                int mid = MakeIDByArrayCoord(tx, ty);
                if (!templineIDDic.ContainsKey(mid))
                {
                    if (reverseLineIDs && lineIDs.Count > 0)
                        lineIDs.Insert(1, mid); // start 는 이미 넣었으므로 start+1 에 넣는다.
                    else
                        lineIDs.Add(mid);
                    templineIDDic[mid] = true;
                }
            }
        }
        // Reached only when the start tile and every sampled tile are walkable.
        return true;
    }

    /// <summary>
    /// Returns true and writes the found tile into resultCoord; otherwise resultCoord is left as it
    /// was.
    /// </summary>
    public bool GetWalkableFirstByBresenhamLine(eRsWalkableKind kind, TileCoord startCoord, TileCoord endCoord, bool ignoreStart, ref TileCoord resultCoord)
    {
        int resultID = GetWalkableFirstByBresenhamLine(kind, MakeIDByTileCoord(startCoord), MakeIDByTileCoord(endCoord), ignoreStart);
        // Only an ID above zero counts as found, so a -1 result and a tile with ID 0 both return
        // false.
        if (resultID > 0)
        {
            ArrayCoord resultArrayCoord = MakeArrayCoordByID(resultID);
            resultCoord.x = resultArrayCoord.x + StartCoord.x;
            resultCoord.y = resultArrayCoord.y + StartCoord.y;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 시작위치와 타겟위치가 있을때 타겟쪽으로 인디게이터가 이동할 수 있는 가장 좋은 위치의 ID 를 반환한다.
    /// </summary>
    /// <param name="startID">시작위치</param>
    /// <param name="endID">타겟위치</param>
    /// <returns>이동할 수 있는 가장 좋은 위치의 ID</returns>
    private int GetWalkableFirstByBresenhamLine(eRsWalkableKind kind, int startID, int endID, bool ignoreStart)
    {
        // The list and the dictionary here keep each tile's walkability rather than stopping at
        // the first blocked tile, so the whole line is collected before the answer is chosen.
        templineIDs.Clear();
        templineIDDic.Clear();

        //Bresenham LineCheck사용
        ArrayCoord start = MakeArrayCoordByID(startID);
        ArrayCoord end = MakeArrayCoordByID(endID);

        int dx, dy, e, incE, incNE, step, t;

        // With ignoreStart the start tile is left out, so it cannot affect the result even when it
        // is blocked.
        if (!ignoreStart)
        {
            int txy = MakeIDByArrayCoord(start.x, start.y);
            if (!templineIDDic.ContainsKey(txy))
            {
                templineIDs.Add(txy);
                // The value stored is the tile's walkability; the keys still serve to skip
                // repeats.
                templineIDDic[txy] = IsWalkable(kind, start.x, start.y);
            }
        }

        start.x *= BresenhamDivCount;
        start.y *= BresenhamDivCount;
        end.x *= BresenhamDivCount;
        end.y *= BresenhamDivCount;
        dx = System.Math.Abs(end.x - start.x);
        dy = System.Math.Abs(end.y - start.y);

        //x 측으로 완만하거나 혹은 수평한 선을 그리는 경우
        if (dy <= dx)
        {
            // start > end 일경우 start <-> end 바꾸어 준다.
            incE = 2 * dy;
            incNE = 2 * (dy - dx);
            bool reverseLineIDs = false;
            if (end.x < start.x)
            {
                //변경
                t = start.x;
                start.x = end.x;
                end.x = t;
                t = start.y;
                start.y = end.y;
                end.y = t;
                reverseLineIDs = true;
            }

            if (start.y < end.y)
                step = 1;
            else
                step = -1;

            e = 2 * dy - dx;

            for (t = start.x; t < end.x; ++t)
            {
                if (0 > e)
                {
                    e += incE;
                }
                else
                {
                    e += incNE;
                    start.y += step;
                }

                int tx = t / BresenhamDivCount;
                int ty = start.y / BresenhamDivCount;

                int mid = MakeIDByArrayCoord(tx, ty);
                if (!templineIDDic.ContainsKey(mid))
                {
                    if (reverseLineIDs && templineIDs.Count > 0)
                        templineIDs.Insert(1, mid); // start 는 이미 넣었으므로 start+1 에 넣는다.		
                    else
                        templineIDs.Add(mid);

                    templineIDDic[mid] = IsWalkable(kind, tx, ty);
                }
            }
        }
        //y측으로 완만하게 혹은 수직한 선을 그리는 경우
        else
        {
            incE = 2 * dx;
            incNE = 2 * (dx - dy);
            bool reverseLineIDs = false;

            if (end.y < start.y)
            {
                t = start.y;
                start.y = end.y;
                end.y = t;
                t = start.x;
                start.x = end.x;
                end.x = t;
                reverseLineIDs = true;
            }

            if (start.x < end.x)
                step = 1;
            else
                step = -1;

            e = 2 * dx - dy;

            for (t = start.y; t < end.y; ++t)
            {
                if (0 > e)
                {
                    e += incE;
                }
                else
                {
                    e += incNE;
                    start.x += step;
                }

                int tx = start.x / BresenhamDivCount;
                int ty = t / BresenhamDivCount;

                int mid = MakeIDByArrayCoord(tx, ty);
                if (!templineIDDic.ContainsKey(mid))
                {
                    if (reverseLineIDs && templineIDs.Count > 0)
                        templineIDs.Insert(1, mid); // start 는 이미 넣었으므로 start+1 에 넣는다.
                    else
                        templineIDs.Add(mid);

                    templineIDDic[mid] = IsWalkable(kind, tx, ty);
                }
            }
        }

        // Scans back from the last collected tile while tiles stay walkable; findmax ends on the
        // earliest tile of that unbroken walkable tail. For walkables [true, false, true, true],
        // it gives index 2.
        if (templineIDs.Count > 0)
        {
            int[] lines = templineIDs.ToArray();
            bool[] walkables = templineIDs.Select(id => templineIDDic[id]).ToArray();

            // Stays -1 when the last tile is blocked, so the method then returns -1.
            int findmax = -1;
            for (int i = walkables.Length - 1; i >= 0; i--)
            {
                if (walkables[i])
                {
                    findmax = i;
                }
                else
                {
                    break;
                }
            }

            // The chosen tile is the one nearest the start from which every later tile on the line
            // is walkable.
            if (0 <= findmax && findmax < lines.Length)
            {
                return lines[findmax];
            }
        }

        return -1;
    }

    // 절대 사용해서는 안됨!!!
    private List<RsNode> EndNodeNeighbourCheck(eRsWalkableKind kind, int x, int z, int r)
    {
        List<RsNode> list = new List<RsNode>();

        for (int i = z - r; i < z + r + 1; i++)
        {
            for (int j = x - r; j < x + r + 1; j++)
            {
                if (i > -1 && j > -1 && i < Map.GetLength(0) && j < Map.GetLength(1))
                {
                    if (i < z - r + 1 || i > z + r - 1 || j < x - r + 1 || j > x + r - 1)
                    {
                        //If this node is walkable
                        if ((Map[j, i].walkable & kind) == kind)
                        {
                            list.Add(Map[j, i]);
                        }

                    }
                }
            }
        }

        return list;
    }
    //Check if it can move to any of the surrounding neighbours
    private void NeighbourCheck(eRsWalkableKind kind)
    {
        //My Node X and Z index
        int x = currentNode.x;
        // Visits the eight cells around currentNode, skipping cells off the grid, the node itself,
        // blocked cells and closed cells. A cell not yet on the open list gets a new node whose
        // parent is currentNode, with G = parent G + move cost and F = G + H. An open cell is
        // re-parented when this route gives it a smaller G.
        int z = currentNode.y;

        //Go through it's surrounding neighbours 
        for (int i = z - 1; i < z + 2; i++)
        {
            for (int j = x - 1; j < x + 2; j++)
            {
                if (i > -1 && i < Map.GetLength(1) && j > -1 && j < Map.GetLength(0))
                {
                    //If this node is not myself
                    if (i != z || j != x)
                    {
                        //If this node is walkable, is not on closedList
                        if ((Map[j, i].walkable & kind) == kind && OnClosedList(Map[j, i].ID) == false)
                        {
                            //It's G is it's x or y index + myNode's G, it's H is the result from the GetHeuristics function
                            //It's F is the result from F = G + H

                            //If it's not on the openlist, then this is the first time reaching this node and I will
                            //have to give it a parent
                            if (OnOpenList(Map[j, i].ID) == false)
                            {
                                // A copy is queued instead of the Map node, so parent, G and F
                                // changes never touch the shared grid.
                                RsNode tempNode = new RsNode(
                                        Map[j, i].x, Map[j, i].y, Map[j, i].ID, Map[j, i].position,
                                        Map[j, i].walkable, currentNode);

                                tempNode.H = GetHeuristics(Map[j, i].x, Map[j, i].y);//HEuristics is newly created
                                tempNode.G = GetMovementCost(x, z, j, i) + currentNode.G;
                                tempNode.F = tempNode.H + tempNode.G;
                                openList[tempNode.ID] = tempNode;

                                //Add to binary heap queue
                                BHInsertNode(new RsNodeSearch(tempNode.ID, tempNode.F));
                            }
                            //If it is on the openList, that means this node was visited before and is already
                            //connected to other nodes. I just have to check if this route has a lesser G value
                            else
                            {
                                // The open copy is updated in place and its heap slot is sifted
                                // up, since its F can only decrease here.
                                RsNode tempNode = GetNodeFromOpenList(Map[j, i].ID);

                                //If this openList node G is bigger than the current node G + the cost of movement 
                                //movement horizontil == 10, diagonal == 14
                                if ((currentNode.G + GetMovementCost(x, z, j, i)) < openList[Map[j, i].ID].G)
                                {
                                    // H is kept as it was; only the route cost G changes, and F is
                                    // recomputed from it.
                                    tempNode.parent = currentNode;
                                    tempNode.G = currentNode.G + GetMovementCost(x, z, j, i);
                                    tempNode.F = tempNode.G + tempNode.H;

                                    BHSortNode(tempNode.ID, tempNode.F); // O(lnN)
                                }
                            }
                        }
                    }
                }
            }
        }
    }
    //Check if it can move to any of the surrounding neighbours
    private void NonDiagonalNeighborCheck(eRsWalkableKind kind)
    {
        //My Node X and Z index
        int x = currentNode.x;
        int z = currentNode.y;

        //Go through it's surrounding neighbours 
        for (int i = z - 1; i < z + 2; i++)
        {
            for (int j = x - 1; j < x + 2; j++)
            {
                if (i > -1 && i < Map.GetLength(1) && j > -1 && j < Map.GetLength(0))
                {
                    //If this node is not myself
                    if (i != z || j != x)
                    {
                        // Diagonal moves cost 14, so this test leaves only the four orthogonal
                        // neighbours. The rest of the expansion matches NeighbourCheck.
                        if (GetMovementCost(x, z, j, i) < 14)
                        {
                            //If this node is walkable, is not on closedList
                            if ((Map[j, i].walkable & kind) == kind && OnClosedList(Map[j, i].ID) == false)
                            {
                                //It's G is it's x or y index + myNode's G, it's H is the result from the GetHeuristics function
                                //It's F is the result from F = G + H

                                //If it's not on the openlist, then this is the first time reaching this node and I will
                                //have to give it a parent
                                if (OnOpenList(Map[j, i].ID) == false)
                                {
                                    RsNode tempNode = new RsNode(
                                            Map[j, i].x, Map[j, i].y, Map[j, i].ID, Map[j, i].position,
                                            Map[j, i].walkable, currentNode);

                                    tempNode.H = GetHeuristics(Map[j, i].x, Map[j, i].y);
                                    tempNode.G = GetMovementCost(x, z, j, i) + currentNode.G;
                                    tempNode.F = tempNode.H + tempNode.G;
                                    openList[tempNode.ID] = tempNode;

                                    //Add to binary heap queue
                                    BHInsertNode(new RsNodeSearch(tempNode.ID, tempNode.F));
                                }
                                //If it is on the openList, that means this node was visited before and is already
                                //connected to other nodes. I just have to check if this route has a lesser G value
                                else
                                {
                                    RsNode tempNode = GetNodeFromOpenList(Map[j, i].ID);

                                    //If this openList node G is bigger than the current node G + the cost of movement 
                                    //movement horizontil == 10, diagonal == 14
                                    if ((currentNode.G + GetMovementCost(x, z, j, i)) < openList[Map[j, i].ID].G)
                                    {
                                        tempNode.parent = currentNode;
                                        tempNode.G = currentNode.G + GetMovementCost(x, z, j, i);
                                        tempNode.F = tempNode.G + tempNode.H;

                                        BHSortNode(tempNode.ID, tempNode.F); // O(lnN)
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    //Changes the F value of a node within the sorted Queue
    private void ChangeFValue(int id, int F)
    {
        foreach (RsNodeSearch sn in sortedOpenList)
        {
            if (sn.ID == id)
                sn.F = F;
        }
    }

    //Is this node in the openList?
    private bool OnOpenList(int id)
    {
        // A non-null slot means the node is queued and not yet expanded.
        return openList[id] != null ? true : false;
    }

    //Is this node in the closedList
    private bool OnClosedList(int id)
    {
        // A closed node has already been popped, and the searches never reopen it.
        return closedList[id] != null ? true : false;
    }

    //A* Heuristics
    private int GetHeuristics(int x, int y)
    {
        // Manhattan distance to endNode, scaled by 10 per tile times (1 + aggression); negative
        // aggression counts as 0. For dx 3, dy 2 and aggression 1: 3 * 20 + 2 * 20 = 100. A higher
        // aggression makes H count for more against G.
        int Aggress = HeuristicAggression < 0 ? 0 : HeuristicAggression;
        return (int)(Mathf.Abs(x - endNode.x) * (10 + 10 * Aggress)) + (int)(Mathf.Abs(y - endNode.y) * (10 + 10 * Aggress));
    }
    private int GetHeuristics(RsNode a, RsNode b)
    {
        // Same formula measured between two given nodes instead of against endNode.
        int Aggress = HeuristicAggression < 0 ? 0 : HeuristicAggression;
        return (int)(Mathf.Abs(a.x - b.x) * (10 + 10 * Aggress)) + (int)(Mathf.Abs(a.y - b.y) * (10 + 10 * Aggress));
    }

    //How much does it cost to move?
    private int GetMovementCost(int x, int y, int j, int i)
    {
        return (x != j && y != i) ? 14 : 10;
    }

    //returns a node if it is on an OpenList if not returns a null node
    private RsNode GetNodeFromOpenList(int id)
    {
        // Returns the queued copy for an ID, or null when the node is not on the open list.
        return (openList[id] != null) ? openList[id] : null;
    }

    //Inserts a new node in position
    private void BHInsertNode(RsNodeSearch ns)
    {
        // The node must already be stored in openList under ns.ID, because its sortedIndex is
        // written through that array.
        if (sortedOpenList.Count == 0)
        {
            //simply insert
            sortedOpenList.Add(ns);
            openList[ns.ID].sortedIndex = 0;
            return;
        }

        //put at end then sort
        sortedOpenList.Add(ns);

        bool sorted = true;
        int position = sortedOpenList.Count - 1;

        // Appended at the end, then sifted up while its F is smaller than its parent's; equal F
        // stops the climb.
        openList[ns.ID].sortedIndex = position;

        while (sorted)
        {
            // Parent slot in an array heap; the division is already integer, so for position 5 the
            // parent is 2, and for position 6 it is also 2.
            int parentINdex = Mathf.FloorToInt((float)((position - 1) / 2));

            //Exit
            if (position == 0)
            {
                sorted = false;
                openList[sortedOpenList[position].ID].sortedIndex = 0;
            }
            //Sorting condition 
            else if (sortedOpenList[position].F < sortedOpenList[parentINdex].F)
            {
                //SWAP
                RsNodeSearch temp = sortedOpenList[parentINdex];
                sortedOpenList[parentINdex] = sortedOpenList[position];
                sortedOpenList[position] = temp;

                // Both swapped entries get their new slots, so sortedIndex stays correct for later
                // BHSortNode calls.
                openList[sortedOpenList[position].ID].sortedIndex = position;
                openList[sortedOpenList[parentINdex].ID].sortedIndex = parentINdex;

                position = parentINdex;
            }

            else
            {
                sorted = false;
            }
        }
    }

    //Resorts a specific node its position in list by updating its F value
    private void BHSortNode(int id, int F)
    {
        bool sorted = true;
        // Decrease-key: the node's slot is found via sortedIndex and it is only sifted up, which
        // is enough only when F has gone down.
        int position = openList[id].sortedIndex;
        sortedOpenList[position].F = F;


        while (sorted)
        {
            //Find it's parent index
            int parentINdex = Mathf.FloorToInt((float)((position - 1) / 2));

            //Exit
            if (position == 0)
            {
                sorted = false;
                openList[sortedOpenList[position].ID].sortedIndex = 0;
            }
            //Sorting condition 
            else if (sortedOpenList[position].F < sortedOpenList[parentINdex].F)
            {
                //Swap
                RsNodeSearch temp = sortedOpenList[parentINdex];
                sortedOpenList[parentINdex] = sortedOpenList[position];
                sortedOpenList[position] = temp;

                openList[sortedOpenList[position].ID].sortedIndex = position;
                openList[sortedOpenList[parentINdex].ID].sortedIndex = parentINdex;

                position = parentINdex;
            }

            else
            {
                sorted = false;
            }
        }
    }

    //Returns a binary heap ID that is the lowest in value and resort the other values appropriately
    private int BHGetLowest()
    {
        //Store this
        if (sortedOpenList.Count == 1)
        {
            // A single entry is just removed; there is nothing left to reorder.
            int ID = sortedOpenList[0].ID;
            sortedOpenList.RemoveAt(0);
            return ID;
        }

        else if (sortedOpenList.Count > 1)
        {
            // Removes the root, moves the last entry into the root slot, then sifts it down to
            // restore the heap order.
            int ID = sortedOpenList[0].ID;

            //Replace first position with last one
            sortedOpenList[0] = sortedOpenList[sortedOpenList.Count - 1];
            sortedOpenList.RemoveAt(sortedOpenList.Count - 1);

            //position
            openList[sortedOpenList[0].ID].sortedIndex = 0;


            //reinfucus the position
            int position = 0;

            bool sorted = true;
            while (sorted)
            {
                // Children of slot p sit at 2p + 1 and 2p + 2; the smaller of the two is chosen as
                // the swap target.
                int left = position * 2 + 1;
                int right = position * 2 + 2;
                int swap = -1;

                //if left child exist
                if (left < sortedOpenList.Count)
                {
                    swap = left;
                }
                else
                {
                    break;//There is no left child, sorted already
                }

                //check right child
                if (right < sortedOpenList.Count)
                {
                    if (sortedOpenList[right].F < sortedOpenList[left].F)
                    {
                        //If it is smaller than left child, swap with right child instead
                        swap = right;
                    }
                }

                //Compare node with the lowest child
                if (sortedOpenList[position].F > sortedOpenList[swap].F)
                {
                    //swap if parent F is bigger than child
                    RsNodeSearch temp = sortedOpenList[position];
                    sortedOpenList[position] = sortedOpenList[swap];
                    sortedOpenList[swap] = temp;

                    openList[sortedOpenList[position].ID].sortedIndex = position;
                    openList[sortedOpenList[swap].ID].sortedIndex = swap;

                    // Continues from the child slot until no child has a smaller F or there are no
                    // children left.
                    position = swap;
                }
                else
                {
                    break;//parent Node is smaller than child node, sorted already
                }
            }
            return ID;
        }

        else //empty list
        {
            return -1;
        }
    }

    /// <summary>
    /// Returns the ID of the findMatchCount-th walkable tile, counting from 0, in a centre-first
    /// order; it returns -1 when there is no grid or too few tiles match. Rows closest to the
    /// middle row are scanned first, and within each row the columns closest to the middle column
    /// come first.
    /// </summary>
    public int FindWalkableNodeID(eRsWalkableKind kind, int findMatchCount = 0) // findCount 0에서 부터 시작, 자주 호출되지 않는 관계로 속도보다는 정확도에 중점
    {
        if (Map == null || Map.Length <= 0)
            return -1;

        List<KeyValuePair<int, int>> funcTable = new List<KeyValuePair<int, int>>();
        for (int x = 0; x < CreateWidth; x++)
        {
            // The key sorts by distance from the middle; the +3 breaks ties toward the lower
            // index. For width 5 the values for columns 0..4 are 17, 7, 3, 13 and 23, giving the
            // order 2, 1, 3, 0, 4.
            funcTable.Add(new KeyValuePair<int, int>(x, Mathf.Abs((x - CreateWidth / 2) * 10 + 3)));
        }
        funcTable.Sort((left, right) => { return left.Value.CompareTo(right.Value); });
        List<KeyValuePair<int, int>> zLines = new List<KeyValuePair<int, int>>();
        for (int z = 0; z < CreateHeight; z++)
        {
            zLines.Add(new KeyValuePair<int, int>(z, Mathf.Abs((z - CreateHeight / 2) * 10 + 3)));
        }
        zLines.Sort((left, right) => { return left.Value.CompareTo(right.Value); });
        int[] xArray = new int[CreateWidth];
        int[] zArray = new int[CreateHeight];

        for (int i = 0; i < CreateWidth; i++)
        {
            xArray[i] = funcTable[i].Key;
        }
        for (int i = 0; i < CreateHeight; i++)
        {
            zArray[i] = zLines[i].Key;
        }
        int findCount = 0;
        for (int z = 0; z < CreateHeight; z++)
        {
            for (int x = 0; x < CreateWidth; x++)
            {
                // xArray and zArray hold the reordered indices, so the loop counters are ranks in
                // that order, not grid positions.
                if ((Map[xArray[x], zArray[z]].walkable & kind) == kind)
                {
                    if (findCount == findMatchCount)
                        return Map[xArray[x], zArray[z]].ID;
                    findCount++;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Collects the 8-neighbourhood ring around a set of tiles: every in-grid tile next to some
    /// input tile that is not itself an input tile, kept only if walkable for kind unless
    /// onlyWalkable is false. The result is not deduplicated, so a tile beside two input tiles is
    /// listed twice.
    /// </summary>
    public List<TileCoord> GetSurroundTileCoords(eRsWalkableKind kind, List<TileCoord> tileList, bool onlyWalkable = true)
    {
        List<TileCoord> result = new List<TileCoord>();

        foreach (TileCoord tile in tileList)
        {
            for (int z = -1; z <= 1; ++z)
            {
                for (int x = -1; x <= 1; ++x)
                {
                    // The offset (0, 0) yields the input tile itself, which the membership test
                    // below then drops.
                    TileCoord surroundCoord = new TileCoord(tile.x + x, tile.y + z);
                    ArrayCoord arrayCoord = new ArrayCoord(surroundCoord, StartCoord);

                    if (0 <= arrayCoord.x && arrayCoord.x < CreateWidth && 0 <= arrayCoord.y && arrayCoord.y < CreateHeight)
                    {
                        bool same = false;
                        // Linear membership test against the whole input list, repeated for every
                        // neighbour checked.
                        foreach (TileCoord compTile in tileList)
                        {
                            if (surroundCoord.Equals(compTile))
                            {
                                same = true;
                                break;
                            }
                        }

                        if (!same)
                        {
                            if (!onlyWalkable || (Map[arrayCoord.x, arrayCoord.y].walkable & kind) == kind) // 갈 수 있는 녀석들만.
                            {
                                result.Add(surroundCoord);
                            }
                        }
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Squared distance between two node IDs, computed from their array coordinates.
    /// </summary>
    private int SqrMagnitude(int startID, int endID)
    {
        ArrayCoord start = MakeArrayCoordByID(startID);
        ArrayCoord end = MakeArrayCoordByID(endID);
        return start.SqrMagnitude(end);
    }

    /// <summary>
    /// Adds up the squared length of each consecutive pair in the list; a list with fewer than two
    /// IDs gives 0.
    /// </summary>
    public int SqrMagnitude(List<int> nodeIDs)
    {
        int result = 0;
        for (int i = 0; i < nodeIDs.Count - 1; ++i)
        {
            result += SqrMagnitude(nodeIDs[i], nodeIDs[i + 1]);
        }
        return result;
    }

    /// <summary>
    /// Draws editor gizmos and restores the previous gizmo colour at the end so other drawing is
    /// unaffected.
    /// </summary>
    void OnDrawGizmos()
    {
        Color prevColor = Gizmos.color;
        if (DrawWalkableGizmo && Map != null && Map.Length > 0)
        {
            for (int z = 0; z < CreateHeight; z++)
            {
                for (int x = 0; x < CreateWidth; x++)
                {
                    // Colour key: white when both CharObject and FieldObject are set, green for
                    // CharObject only, blue for FieldObject only, red for neither.
                    if ((Map[x, z].walkable & (eRsWalkableKind.CharObject)) != 0 && (Map[x, z].walkable & (eRsWalkableKind.FieldObject)) != 0)
                        Gizmos.color = Color.white;
                    else if ((Map[x, z].walkable & (eRsWalkableKind.CharObject)) != 0)
                        Gizmos.color = Color.green;
                    else if ((Map[x, z].walkable & (eRsWalkableKind.FieldObject)) != 0)
                        Gizmos.color = Color.blue;
                    else
                        Gizmos.color = Color.red;

                    Gizmos.DrawCube(Map[x, z].position, Vector3.one * 0.1f);
                }
            }
        }

        // The raw A* chain is drawn in cyan; then consecutive waypoints of the simplified path are
        // drawn in turn in red, blue and green.
        if (DrawFindPathGizmo)
        {
            Gizmos.color = Color.cyan;

            for (int i = 0; i < DebugFirstPathIDs.Count - 1; ++i)
            {
                int leftID = DebugFirstPathIDs[i];
                int rightID = DebugFirstPathIDs[i + 1];
                ArrayCoord left = MakeArrayCoordByID(leftID);
                ArrayCoord right = MakeArrayCoordByID(rightID);
                Vector3 a = Map[left.x, left.y].position;
                Vector3 b = Map[right.x, right.y].position;
                Gizmos.DrawLine(a, b);
            }

            // Waypoints are taken in the order the keys are enumerated from the dictionary.
            List<int> keys = DebugFinalPathIDs.Keys.ToList();
            for (int i = 0; i < keys.Count - 1; ++i)
            {
                if (i % 3 == 0)
                    Gizmos.color = Color.red;
                else if (i % 3 == 1)
                    Gizmos.color = Color.blue;
                else if (i % 3 == 2)
                    Gizmos.color = Color.green;

                int leftID = keys[i];
                int rightID = keys[i + 1];
                ArrayCoord left = MakeArrayCoordByID(leftID);
                ArrayCoord right = MakeArrayCoordByID(rightID);
                Vector3 a = Map[left.x, left.y].position;
                Vector3 b = Map[right.x, right.y].position;
                Gizmos.DrawLine(a, b);

                List<int> path;
                // Optionally marks each tile crossed by the segment that starts at this waypoint;
                // waypoints with a null segment are skipped.
                if (DrawCrossPathGizmo && DebugFinalPathIDs.TryGetValue(leftID, out path) && path != null)
                {
                    int count = 0;
                    foreach (int id in path)
                    {
                        TileCoord tileCoord = MakeTileCoordByID(id);
                        Gizmos.DrawCube(Map[tileCoord.x, tileCoord.y].position, Vector3.one * 0.1f);
                        ++count;
                    }
                }
            }
        }

        Gizmos.color = prevColor;
    }
}
#endregion
