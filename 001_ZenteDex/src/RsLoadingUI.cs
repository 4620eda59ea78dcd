/// <summary>
/// 요청 태스크(RsTask.Request)의 진행 가중치: LoadingType은 자기 몫, DisableFadeoutAction은 자식 태스크 몫.
/// 로직만 도는 요청은 기본 몫(100)이고 자식 태스크는 없다.
/// </summary>
public static class RsLoadingUI
{
    public static class LoadingType
    {
        public const int Logic = 100;
    }

    public static class DisableFadeoutAction
    {
        public const int None = 0;
    }
}
