/*
 * Plain data holders for game feed content: opened content entries, dye color ids, avatar
 * appearance with per-slot equipment, food, request and market item entries. None of them has
 * behavior. GameFeed_Avatar keys its equipment by RsDBChar.eEquip slot, so each slot holds at most
 * one entry.
 */
using System.Collections.Generic;

using ZenteDex.GameData;
using ZenteDex.Network;

public class ContentInfo
{
    public int ID;
    public Ref_OpenContentType Type;
}

public class GameFeed_OpenContent
{
    public List<ContentInfo> ContentInfoList;
}

public class GameFeed_DyeColor
{
    public int SkinColorAId;
    public int SkinColorBId;
    public int ColorId;
}

public class GameFeed_Avatar
{
    public int CI;
    public int EC;
    public int HS;
    public int HC;
    public int CS;
    public int BC;
    public int FS;
    /// <summary>
    /// Each instance is created with an empty map, so callers can add slots without a null check;
    /// Add throws on a repeated slot, while the indexer replaces the entry.
    /// </summary>
    public Dictionary<RsDBChar.eEquip, GameFeed_Equip> Equips = new Dictionary<RsDBChar.eEquip, GameFeed_Equip>();
}

public class GameFeed_Equip
{
    public int ID;
    public int CA;
    public int CB;
}

public class GameFeed_Food
{
    public int ItemID;
}

public class GameFeed_Request
{
    public int ItemID;
    public int ItemPrictValue;
    public int ItemCount;
}

public class GameFeed_Market
{
    public int ItemID;
    public int ItemPrictValue;
    public int ItemCount;
    public int SkinColorAId;
    public int SkinColorBId;
}
