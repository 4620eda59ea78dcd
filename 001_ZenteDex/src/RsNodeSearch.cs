/// <summary>
/// 길찾기 열린 목록의 정렬 힙 항목: 칸 ID와 그 칸의 F 비용.
/// </summary>
public class RsNodeSearch
{
    public int ID;
    public int F;

    public RsNodeSearch(int id, int f)
    {
        ID = id;
        F = f;
    }
}
