/*
 * Binds a string to a URL image: each new bound value goes to the RsUIUrlImageLoader that the
 * RequireComponent attribute keeps on the same GameObject.
 */
using UnityEngine;
using EZData;

[RequireComponent(typeof(RsUIUrlImageLoader))]
public class RsNguiUrlImageBinding : NguiTextBinding
{
   protected RsUIUrlImageLoader ImageLoader;

    public override void Awake()
    {
        base.Awake ();

        ImageLoader = gameObject.GetComponent<RsUIUrlImageLoader>();
    }

    /// <summary>
    /// 바인딩 된 이미지 주소를 이미지 로더에 적용합니다.
    /// </summary>
    protected override void ApplyNewValue(string newValue)
    {
        // ImageLoader stays null if Awake has not run, and then new values are ignored.
        if (ImageLoader != null)
        {
            RsUtil.SetProfileImage(newValue, ImageLoader, null);
        }
    }
}
