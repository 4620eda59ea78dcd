namespace ZenteDex.GameData
{
    /// <summary>
    /// GameFeed table ids (same numbers as Ref_GameFeed); the second names are used by other switches.
    /// </summary>
    public enum Ref_GameFeedType
    {
        LEVEL_UP = 1,
        ZONE_OPEN,
        ITEM_UPGRADE,
        ZIPCHE_UPGRADE,
        NEW_COLOR,
        REQUEST_DONE,
        SALE,
        ACHIEVEMENT,
        COCKTAIL_AVATAR,
        FIELD_CAPTURE,
        EAT,
        SHARE,
        EQUIP_RESULT = ITEM_UPGRADE,
        CRAFIING = ZIPCHE_UPGRADE,
        EQUIP_ENCHANT = NEW_COLOR,
        DAILY_QUEST = REQUEST_DONE,
        ACHIEVE = ACHIEVEMENT,
        SHARE_TIMELINE = SHARE,
        BADGE_POINT = COCKTAIL_AVATAR,
    }
}
