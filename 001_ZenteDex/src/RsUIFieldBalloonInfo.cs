using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// CLASS : RsUIFieldBalloonInfo.
///
/// 말풍선 클릭시 이벤트 함수 등록용 함수포인터
/// </summary>
public class RsUIFieldBalloonInfo
{
    /// <summary>
    /// Layer of the object the balloon belongs to; the balloon is drawn for that source.
    /// </summary>
    public int                  SrcLayer = 0;           // 출처 Layer
    public Vector3              SrcWorldPos = Vector3.zero;     // 위치
    public long                 UniqueKey = 0L;         // 출처 유니크키
    /// <summary>
    /// Max means no kind chosen yet; the balloon reads this to decide which click event applies.
    /// </summary>
    public Ref_BalloonIconType  Kind = Ref_BalloonIconType.Max; // UIFieldBalloon 에서 이벤트 판단용

    public RsUIFieldBalloon     Balloon = null;         // UIFieldBalloon Instance
    public RsUIFieldBalloon._OnClick OnClick = null;    // UIFieldBalloon Click Event 함수포인터
    public RsUIFieldBalloon._OnTweenEnableComplete OnTweenEnabled = null;   //enableTween이 끝나면 줄 이벤트.
    public RsUIFieldBalloon._OnTweenDisableComplete OnTweenDisabled = null; //disableTween 끝나고 줄이벤트.

    public Rect WorldRect = new Rect(); // world rect

    /// <summary>
    /// Once set, the balloon for the removed entity must be hidden too, or it stays on screen.
    /// </summary>
    public bool IsRemoveFlag = false;   // 엔티티 제거시, 꼭꼭 신경써줘야한다. 이거 켜짐 말풍선도 꺼줘야함.
    public bool IsEffectOn = false; // 효과 on off 조건용.

    /// <summary>
    /// Does nothing until a balloon instance is attached, so depth is left unchanged.
    /// </summary>
    public void SetSpriteDepth(string sortinglayerName, ref int depth) { if (Balloon != null) { Balloon.SetSpriteDepth(sortinglayerName, ref depth); } }
}
