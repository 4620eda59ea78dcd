using System;

/// <summary>
/// UI 모드 변경 배치 처리 결과: 표시되는 모드와 방금 끝난 모드.
/// </summary>
public class RsUIModeArgs : EventArgs
{
    public eRsUIMode CurrentMode;
    public eRsUIMode EndMode;

    public RsUIModeArgs(eRsUIMode currentMode, eRsUIMode endMode)
    {
        CurrentMode = currentMode;
        EndMode = endMode;
    }
}
