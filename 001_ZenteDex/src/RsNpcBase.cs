/// <summary>
/// NPC 데이터(AI 그룹 등)의 기초 클래스.
/// </summary>
public class RsNpcBase
{
}
