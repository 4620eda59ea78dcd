using System;

/// <summary>
/// UI 모드 하나의 설정: 모드가 표시하는 창 목록과 빌드 제한 옵션.
/// </summary>
[Serializable]
public class RsUIModeData
{
    public string ModeName;
    public eRsUIMode ModeType;
    public eRsUILimitOption LimitOptionOr;
    public RsUIModeWindowInfo[] ShowWindowInfos = new RsUIModeWindowInfo[0];

    public bool HaveWindowType
    {
        get { return ShowWindowInfos != null && ShowWindowInfos.Length > 0; }
    }
}
