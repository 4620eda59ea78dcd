/*
 * Serializable record that RsUITweenAnimManager indexes by buttonTypeName. It holds one transform
 * tween setting for each button state: normal, hover, pressed, click and disabled.
 */
using System;

/// <summary>
/// 버튼 종류(eRsUITweenButton) 하나의 상태별 트윈 연출.
/// </summary>
[Serializable]
public class RsUITweenButtonData
{
    public string buttonTypeName = string.Empty;

    public RsUITweenTransformData normalData = new RsUITweenTransformData();
    public RsUITweenTransformData hoverData = new RsUITweenTransformData();
    public RsUITweenTransformData pressedData = new RsUITweenTransformData();
    public RsUITweenTransformData clickData = new RsUITweenTransformData();
    public RsUITweenTransformData disableData = new RsUITweenTransformData();
}
