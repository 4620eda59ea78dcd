/*
 * Two-sprite gauge that animates changes. The back and front sprites hold the old and new amounts,
 * and a RsUITweenSpriteAmount tween moves one of them over Seconds along animationCurve, so the
 * difference shows briefly. fillAmount animates from the last goal to the new value, and
 * fillAmountForce sets both sprites at once. When BackImage and FrontImage are the same sprite,
 * fillAmount also sets the value directly.
 */
using UnityEngine;

// 왼쪽에서 오른쪾으로 찌욱 게이지가 줄어든다.
public class RsUIGauge : MonoBehaviour
{
    public UISprite BackImage;
    public UISprite FrontImage;

    public bool UseColor;

    public Color UpColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color DownColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    public float Seconds = 0.2f;

    public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

    float StartAmount = 1.0f;
    float GoalAmount = 1.0f;

    // 부드러운 변경
    public float fillAmount
    {
        set { // Start 값과 Goal 값을 변경해주고, 설정해준 값만큼 UpdateAmount를 통해 값을 조절해줍니다.
            // The animation starts from the previous goal, not from the value on screen, so a
            // change made mid-tween starts again from the earlier target.
            if (BackImage != FrontImage)
            {
                if (GoalAmount != value) {

                    UpdateAmount(GoalAmount, value);
                }
            }
            else
            {
                StartAmount = value;
                GoalAmount = value;
                RsUtil.SetSpriteAmount(BackImage, StartAmount);
                RsUtil.SetSpriteAmount(FrontImage, GoalAmount);
            }
        }
    }

    // 즉석에서 게이지를 변경
    public float fillAmountForce
    {
        set { // 바로 해당 값으로 변경만 해줍니다.
            StartAmount = value;
            GoalAmount = value;
            RsUtil.SetSpriteAmount(BackImage, StartAmount);
            RsUtil.SetSpriteAmount(FrontImage, GoalAmount);
        }
    }


    public void UpdateAmount(float start, float goal)
    {
        StartAmount = start;
        GoalAmount = goal;
        // Rising, e.g. 0.4 to 0.7: back jumps to 0.7 and front tweens up from 0.4. Any tween on
        // the back is stopped, and UseColor tints the back with UpColor.
        if (StartAmount < GoalAmount)
        {
            RsUtil.SetSpriteAmount(BackImage, GoalAmount);
            RsUtil.SetSpriteAmount(FrontImage, StartAmount);
            RsUITweenSpriteAmount.Stop(BackImage.gameObject);
            RsUITweenSpriteAmount tw = RsUITweenSpriteAmount.Begin(FrontImage.gameObject, Seconds, StartAmount, GoalAmount);
            tw.animationCurve = animationCurve;
            if (UseColor)
                BackImage.color = UpColor;
        }
        else if (StartAmount > GoalAmount)
        {
            // Falling, e.g. 0.7 to 0.4: front drops to 0.4 at once and back tweens down from 0.7,
            // so the lost part is visible for a moment. It is tinted with DownColor when UseColor
            // is set.
            RsUtil.SetSpriteAmount(BackImage, StartAmount);
            RsUtil.SetSpriteAmount(FrontImage, GoalAmount);
            RsUITweenSpriteAmount.Stop(FrontImage.gameObject);
            RsUITweenSpriteAmount tw = RsUITweenSpriteAmount.Begin(BackImage.gameObject, Seconds, StartAmount, GoalAmount);
            tw.animationCurve = animationCurve;
            if (UseColor)
                BackImage.color = DownColor;
        }
        else
        {
            // Equal amounts set both sprites without starting a tween.
            RsUtil.SetSpriteAmount(BackImage, StartAmount);
            RsUtil.SetSpriteAmount(FrontImage, GoalAmount);
        }
    }
}
