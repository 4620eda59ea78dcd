using ZenteDex.GameData;

/// <summary>
/// 버프 하나의 값: 지금 값(DefaultValue)과 편집 결과로 바뀌는 양(ChangeValue). 사전에 값으로 넣고 꺼내 쓰는 구조체.
/// </summary>
public struct BuffValueInfo
{
    public Ref_BuffDesc BuffDesc;
    public int DefaultValue;
    public int ChangeValue;
}
