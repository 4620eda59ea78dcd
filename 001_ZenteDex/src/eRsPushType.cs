/// <summary>
/// PushData ids, as Ref_PushData FARMING_PUSH, UPGRADE_PUSH, NPCSHOP_PUSH.
/// </summary>
public enum eRsPushType
{
    FarmObject = 1,
    Upgrade = 2,
    NPC_Shop = 3,
}
