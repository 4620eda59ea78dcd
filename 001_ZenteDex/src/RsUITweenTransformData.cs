using System;
using UnityEngine;

/// <summary>
/// RsUITweenTransform 하나의 이동 설정: 시작/끝 지점과 베지어 제어점 두 개, 시간, 재생 사운드.
/// 지점은 Trans가 있으면 그 위치를, 없으면 Pos를 쓴다.
/// </summary>
[Serializable]
public class RsUITweenTransformData
{
    [Serializable]
    public class Point
    {
        public Transform Trans;
        public Vector3 Pos;

        public Vector3 GetPosition(bool worldSpacePos)
        {
            if (Trans == null)
                return Pos;
            return worldSpacePos ? Trans.position : Trans.localPosition;
        }
    }

    public bool UseData = true;
    public bool worldSpacePos = false;
    public float Duration = 0.3f;
    public string soundTypeName = string.Empty;

    public Point mFrom = new Point();
    public Point mTo = new Point();
    public Point mBezierControl0 = new Point();
    public Point mBezierControl1 = new Point();

    /// <summary>
    /// src의 값을 이 데이터(owner의 트윈 설정)에 복사한다.
    /// </summary>
    public void CopyTo(RsUITweenTransformData src, Transform owner)
    {
        UseData = src.UseData;
        worldSpacePos = src.worldSpacePos;
        Duration = src.Duration;
        soundTypeName = src.soundTypeName;

        CopyPoint(mFrom, src.mFrom);
        CopyPoint(mTo, src.mTo);
        CopyPoint(mBezierControl0, src.mBezierControl0);
        CopyPoint(mBezierControl1, src.mBezierControl1);
    }

    private static void CopyPoint(Point dst, Point src)
    {
        dst.Pos = src.Pos;
        dst.Trans = src.Trans;
    }

    public void PlaySound()
    {
        if (!string.IsNullOrEmpty(soundTypeName) && RsUISoundManager.IsInstancing)
            RsUISoundManager.Get.PlaySound(soundTypeName);
    }
}
