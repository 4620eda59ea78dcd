using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

/// <summary>
/// 아이템 부가정보 슬롯
/// </summary>
[ContextLink(typeof(CDItemInfoBuffSlot))]
public class RsUIItemBuffSlot : RsUIListViewItem
{

}
