/*
 * One open-condition entry in the furniture detail popup. On SetContext it loads item data when
 * Item_ID is positive and sets the icon through RsUtil.SetTk2dSprite. It then stores on the
 * context whether the icon was set, and finally passes the context to the base class.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// 가구 상세보기 팝업에서 오픈 조건 아이템 
/// </summary>
[ContextLink(typeof(CDUIOpenConditionItem))]
public class RsUIOpenConditionItem : NguiDataContext
{
    public UISprite IconSprite;
    public RsObjectHandler ObjectHandler;

    /// <summary>
    /// 컨텍스트 정보를 설정합니다.
    /// </summary>
    /// <param name="context"></param>
    public override void SetContext(Context context)
    {
        // If the context is not a CDUIOpenConditionItem or its Item_ID is 0 or less, itemData
        // stays null and is still passed to the sprite helper.
        DBC_ItemData itemData = null;
        var cdItem = context as CDUIOpenConditionItem;
        if (cdItem != null)
        {
            if (cdItem.Item_ID > 0)
            {
                itemData = DBC_ItemData.GetData(cdItem.Item_ID);
            }
        }

        bool isSetIconSprite = false;
        RsUtil.SetTk2dSprite(ObjectHandler, itemData, IconSprite, out isSetIconSprite);

        if(cdItem != null)
        {
            // The flag is written to the context before the base binding step runs.
            cdItem.IsShowIconSprite = isSetIconSprite;
        }
        
        // 부모의 함수를 호출해줘야 함
        base.SetContext(context);
    }
}
