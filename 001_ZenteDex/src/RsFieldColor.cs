using UnityEngine;

/// <summary>
/// 필드 오브젝트 하나의 색: 받은 보이는 색(시간대, 편집 표시 등)에 이 오브젝트의 고유 색을 곱해서
/// 같은 오브젝트의 tk2d 스프라이트와 스파인 틴트에 넣는다.
/// </summary>
public class RsFieldColor : MonoBehaviour
{
    public Color BaseColor = Color.white;

    private Color mVisibleColor = Color.white;

    public Color GetSpriteVisibleColor()
    {
        return mVisibleColor;
    }

    public void SetSpriteVisibleColor(Color visibleColor)
    {
        mVisibleColor = visibleColor;
        Color color = visibleColor * BaseColor;

        tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
        if (sprite != null)
            sprite.color = color;

        SkeletonAnimation skelAnim = GetComponent<SkeletonAnimation>();
        if (skelAnim != null)
            skelAnim.TintColor = color;
    }
}
