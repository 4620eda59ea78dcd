/// <summary>
/// 요청 태스크(RsTask.Request)의 진행 가중치. 위젯에 로딩 아이콘만 보여 주는 짧은 요청은 기본 가중치를 쓴다.
/// </summary>
public static class RsTaskRequestInfo
{
    public const int eLoadingIcon_Widget = 100;
}
