using UnityEngine;

/// <summary>
/// 길찾기 맵의 칸 하나: 맵 좌표, ID, 월드 위치, 걸을 수 있는 종류, A* 비용(G: 시작부터, H: 목표까지 추정, F = G + H),
/// 정렬 힙에서의 위치와 경로의 이전 칸.
/// </summary>
public class RsNode
{
    public int x;
    public int y;
    public int ID;
    public Vector3 position;
    public eRsWalkableKind walkable = eRsWalkableKind.None;

    public int G;
    public int H;
    public int F;
    public int sortedIndex;
    public RsNode parent;

    public RsNode(int x, int y, int id, Vector3 position)
    {
        this.x = x;
        this.y = y;
        this.ID = id;
        this.position = position;
    }

    public RsNode(int x, int y, int id, Vector3 position, eRsWalkableKind walkable, RsNode parent)
        : this(x, y, id, position)
    {
        this.walkable = walkable;
        this.parent = parent;
    }
}
