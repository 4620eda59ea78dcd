/*
 * Composes a timeline post, which is either free text from the user or a "game feed" post tied to
 * one Ref_GameFeed kind. Each SetGameFeedWrite_* entry point first runs the shared
 * SetGameFeedWrite setup, which stores the kind, sets the title and heart price, scales the widget
 * and shows the window. It then fills the CDTimelineWrite context flags the UI reads, plus Value1
 * and Value2, which form the article payload. SetGameFeedWrite_Share rebuilds a received article
 * by calling the same entry points with IsShareWrite true, which skips setup and payload writes.
 * On send, OnClickWriteGameFeedArticle gathers the text, tags and value2 and starts
 * WriteGameFeedReq; for FIELD posts on the Valrinor network kind, that coroutine first writes and
 * uploads two JPEG files. Init runs on awake and on hide, so every opening starts from cleared
 * state.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[ContextLink(typeof(CDTimelineWrite))]
public class RsUIWindowTimelineWrite : RsUIWindow
{
    //------------------------------------------------------- 일반 글쓰기
    public UILabel          laContent          ;
    /// <summary>
    /// A true value is sent as openLevel 2 and false as 0; OnShowAfter sets it back to false each
    /// time the window opens.
    /// </summary>
    public UIToggle         Toggleopenlevel    ;
    public RsObjectHandler  RequestObjectHandler;
   
    //------------------------------------------------------- 각성 글쓰기 
    public UIInput          InputContent;
    /// <summary>
    /// Filled by SetItem, which the request and food feeds use, as does the REQUEST branch of a
    /// share.
    /// </summary>
    public RsUIItemIcon     RequestItem;
    public RsObjectHandler  MarketObjectHandler;
    /// <summary>
    /// Filled by SetItemMarket with the item and its two skin color ids.
    /// </summary>
    public RsUIItemIcon     MarketItem;

    //------------------------------------------------------- 게임피드 글쓰기 
    public RsUIItemIcon[]   OpenContentIcon = new RsUIItemIcon[3];
    /// <summary>
    /// Item id behind the lazy ItemData lookup, the REQUEST value2 JSON and the item-name tags.
    /// </summary>
    private int             mItemID;
    /// <summary>
    /// Assigned only by the non-share food path and read by the third FOOD tag.
    /// </summary>
    private int             ItemCount;
    /// <summary>
    /// Sent as the article's value1; each kind stores its own key here, such as an item id, level,
    /// zone id, achievement id, unique key or shared article id, or null.
    /// </summary>
    private string          Value1         = string.Empty;
    /// <summary>
    /// JSON payload that GetGameFeedValue sends as-is for AVATAR, ACHIEVEMENT, DYE and MARKET;
    /// other kinds rebuild value2 there or send null.
    /// </summary>
    private string          Value2         = string.Empty;

    
    private DBC_ItemData    mItemData;
    /// <summary>
    /// Looks the row up by mItemID on the first read after being cleared, then keeps that row until
    /// it is set again; Init clears it by assigning null.
    /// </summary>
    public  DBC_ItemData    ItemData
    {
        get
        {
            if(mItemData == null)
            {
                mItemData = DBC_ItemData.GetData(mItemID);
            }
            return mItemData;
        }
        set
        {
            mItemData = value; 
        }
    }

    /// <summary>
    /// Max marks "no feed chosen" after Init. A share sets this to the shared article's type while
    /// rebuilding, then to SHARE at the end.
    /// </summary>
    private Ref_GameFeed      GameFeed = Ref_GameFeed.Max;
    private DBC_GameFeed      mGameFeedData;

    /// <summary>
    /// Loaded lazily from the current GameFeed. A share depends on the first read happening after
    /// GameFeed holds the shared type, so the sub-calls get that type's Desc.
    /// </summary>
    public DBC_GameFeed       GameFeedData
    {
        get
        {
            if (mGameFeedData == null)
            {
                mGameFeedData = DBC_GameFeed.GetData((int)GameFeed);
            }
            return mGameFeedData;
        }
        set { mGameFeedData = value; }
    }

    /// <summary>
    /// Contents listed under level-up, zone, craft and upgrade posts. RsUtil.FindOpenContents fills
    /// it by ref, while craft, upgrade and share replace it with another list. It feeds the icons,
    /// the extra tags and the value2 JSON.
    /// </summary>
    private List<ContentInfo> OpenContents = new List<ContentInfo>();
    /// <summary>
    /// Shows a zone icon for ZONEOPEN, and an item icon, with dye colors where given, for CRAFT,
    /// UPGRADE and DYE.
    /// </summary>
    public RsUIItemIcon     ItemSlotLeft;
    public RsObjectHandler  AvatarObjectHandler;
    public UITexture        FieldTexture;
    public RsUIUrlImageLoader ShareUserPhoto;
    /// <summary>
    /// Drawn at 0.9 scale for SHARE posts and at full scale for every other kind.
    /// </summary>
    public Transform        WidgetGameFeed;

    private string CapturePath = string.Empty;
    /// <summary>
    /// Pixel size of the decoded screenshot; it drives the aspect ratios when the upload images are
    /// resized.
    /// </summary>
    private int CaptureSizeX;
    private int CaptureSizeY;
    /// <summary>
    /// Height in pixels of the full upload image; its width is derived from the capture's aspect
    /// ratio.
    /// </summary>
    public int FullSizeY = 1024;
    /// <summary>
    /// x is the width the thumbnail is scaled to, and y is the height of the centered band kept
    /// after cropping.
    /// </summary>
    public Vector2 ThumbnailSize = new Vector2(616, 300);
    /// <summary>
    /// Documents-folder paths of the temporary JPEG files; DeleteTempImage removes them after
    /// sending and on quit.
    /// </summary>
    private string SavePath;
    private string SaveThumbnailPath;

    /// <summary>
    /// Resets state before binding the context, then caps input length at the server's body-text
    /// maximum.
    /// </summary>
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        Init();
        InputContent.characterLimit = RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX;
        // Ctx
        SetContext(CDTimelineWrite.Get);
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();
    }
    public UIScrollView ScrollView;

    /// <summary>
    /// Clears what the last post left on screen each time the window opens: scroll position,
    /// visibility toggle, input text and the remaining-character count, which starts at the full
    /// maximum. EventExecuteUpdateInfo then pushes the context to the bound UI.
    /// </summary>
    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        ScrollView.ResetPosition();
        Toggleopenlevel.Set(false);
        InputContent.value = string.Empty;
        InputContent.label.text = RsString.Get(Ref_GameString.Timeline_Write_Default);
        CDTimelineWrite.Get.RemainText = RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX;
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Resets after hiding so the next post does not inherit the flags or spawned objects of this
    /// one.
    /// </summary>
    protected override void OnHideAfter()
    {
        base.OnHideAfter();
        Init();
    }

    /// <summary>
    /// Clears the context, item and feed state, icons, spawned objects and capture texture. Value1,
    /// Value2, OpenContents and ItemCount are not reset here; the non-share entry points assign
    /// them.
    /// </summary>
    private void Init()
    {
        CDTimelineWrite.Get.Init();
        mItemID = 0;
        // Nulling the caches makes ItemData and GameFeedData look their rows up again on the next
        // read.
        ItemData = null;
        GameFeedData = null;
        GameFeed = Ref_GameFeed.Max;
        CapturePath = string.Empty;
        OpenContentIcon[0].EmptySlot();
        OpenContentIcon[1].EmptySlot();
        OpenContentIcon[2].EmptySlot();
        ItemSlotLeft.EmptySlot();
        MarketObjectHandler.DespawnObject();
        RequestObjectHandler.DespawnObject();
        AvatarObjectHandler.DespawnObject();
        InputContent.label.text = string.Empty;
        FieldCaptureTexture2d = null;
    }

    // 글 작성
    public void SetWriteUserArticle()
    {
        CDTimelineWrite.Get.IsWrite = true;
    }
    /// <summary>
    /// Decoded screenshot of a FIELD post; it is the source of the preview and of the uploaded
    /// images, and it is null after Init.
    /// </summary>
    private Texture2D FieldCaptureTexture2d;
    /// <summary>
    /// Author of the shared article, passed with the timeline_share summary log when a share is
    /// sent.
    /// </summary>
    private string ArticleShareAuthorId;
    

    // 글 작성
    private void SetGameFeedWrite(Ref_GameFeed RefGameFeed)
    {
        CDTimelineWrite.Get.IsWrite = false;
        GameFeed = RefGameFeed;
        CDTimelineWrite.Get.GameFeed = (int)GameFeed;
        SetTitle(GameFeed);
        // The row is read directly by the id just stored, not through the cached GameFeedData
        // property.
        DBC_GameFeed Data = DBC_GameFeed.GetData(CDTimelineWrite.Get.GameFeed);
        CDTimelineWrite.Get.Price = Data != null && Data.SharePriceType == Ref_PriceType.HEART ? Data.SharePriceValue : 0;
        if (RefGameFeed != Ref_GameFeed.SHARE)
        {
            WidgetGameFeed.localScale = Vector3.one;
        }
        else
        {
            WidgetGameFeed.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }

        ShowWindow();
    }

    // 구하기 글 
    public void SetGameFeedWrite_Request(Ref_GameFeed RefGameFeed, CDRequestItem RequestItem)
    {
        SetGameFeedWrite(RefGameFeed);
        // 고유 값 
        Value1 = RequestItem.UniqueKey.ToString();
        CDTimelineWrite.Get.IsRequest = true;
        mItemID = RequestItem.ItemId;
        // SetItem must come after SetGameFeedWrite, because it reads CDTimelineWrite.Get.GameFeed
        // to pick the description.
        SetItem(RequestItem.ItemId);
        CDTimelineWrite.Get.Request_RewardValue = RequestItem.RewardValue;
        CDTimelineWrite.Get.Request_Status = RequestItem.ItemCount;
       
        
    }

    // 식사 
    public void SetGameFeedWrite_Food(Ref_GameFeed RefGameFeed, int ItemID, int Count, bool IsShareWrite = false)
    {
        if (IsShareWrite == false)
        {
            SetGameFeedWrite(RefGameFeed);
            mItemID = ItemID;
            ItemCount = Count;
            // 고유 값 
            Value1 = ItemID.ToString();            
        }

        SetItem(ItemID);
    }

    // 레벨업 
    public void SetGameFeedWrite_Levelup(Ref_GameFeed RefGameFeed, int level, bool IsShareWrite = false)
    {        
        if (IsShareWrite == false)
        {
            SetGameFeedWrite(RefGameFeed);
            // 고유 값 
            Value1 = level.ToString();
            RsUtil.FindOpenContents(Ref_OpenType.USERLEVEL, ref OpenContents, level, CDTimelineWrite.Get.ZoneID);
            UpdateOpenContent();
        }
        // IsOpenContent is forced true here after UpdateOpenContent has set it from the list, so a
        // non-share level-up shows the section even when the list is empty.
        CDTimelineWrite.Get.IsLevelup = true;
        CDTimelineWrite.Get.IsOpenContent = true;
        CDTimelineWrite.Get.Levelup = level;
        CDTimelineWrite.Get.Desc = GameFeedData.Desc;
    }

    // 업적 달성
    public void SetGameFeedWrite_Achieve(Ref_GameFeed RefGameFeed, int achieveId, bool IsShareWrite = false)
    {       
        if (IsShareWrite == false)
        {
            SetGameFeedWrite(RefGameFeed);
            // 고유 값 
            Value1 = achieveId.ToString();
            Value2 = null;            
        }
        DBC_AchieveInfoTable achieveData = DBC_AchieveInfoTable.GetData(achieveId);
        CDTimelineWrite.Get.IsAchieve = true;        
        CDTimelineWrite.Get.AchieveTitle = achieveData.TitleName;
        CDTimelineWrite.Get.AchieveDesc = achieveData.AchieveDescription;
        CDTimelineWrite.Get.AchieveFeedDesc = GameFeedData.Desc;
        CDTimelineWrite.Get.AchieveIcon = achieveData.IconId;
    }

    // 구역 확장 
    public void SetGameFeedWrite_ZoneOpen(Ref_GameFeed RefGameFeed, int ZoneID, bool IsShareWrite = false)
    {
        if (IsShareWrite == false)
        {
            SetGameFeedWrite(RefGameFeed);
            // 고유 값 
            Value1 = ZoneID.ToString();            
            RsUtil.FindOpenContents(Ref_OpenType.ZONEOPEN, ref OpenContents, CDTimelineWrite.Get.Levelup, ZoneID);
            UpdateOpenContent();
        }
        CDTimelineWrite.Get.IsItemSlot = true;
        CDTimelineWrite.Get.IsOpenContent = true;
        CDTimelineWrite.Get.ZoneID = ZoneID;
        CDTimelineWrite.Get.Desc = GameFeedData.Desc;
        ItemSlotLeft.SetItem(ZoneID, Ref_IconDataType.ZONE);
    }

    // 제작
    public void SetGameFeedWrite_Craft(Ref_GameFeed RefGameFeed, int ItemId, List<ContentInfo> RareGetItemList, bool IsShareWrite = false)
    {
        if (IsShareWrite == false)
        {
            SetGameFeedWrite(RefGameFeed);
            mItemID = ItemId;
            Value1 = ItemId.ToString();
            OpenContents = RareGetItemList;
            UpdateOpenContent();
        }
        CDTimelineWrite.Get.IsItemSlot = true;
        CDTimelineWrite.Get.IsOpenContent = true;
        CDTimelineWrite.Get.Desc = GameFeedData.Desc;
        ItemSlotLeft.SetItem(ItemId, Ref_IconDataType.ITEM);

    }
    // 강화
    public void SetGameFeedWrite_Upgrade(Ref_GameFeed RefGameFeed, int ItemId, List<ContentInfo> RareGetItemList, bool IsShareWrite = false)
    {
        // mItemID is set before the branch so that ItemData, which supplies UpGradeLv, resolves in
        // share mode too.
        mItemID = ItemId;
        if (IsShareWrite == false)
        {
            SetGameFeedWrite(RefGameFeed);
            Value1 = ItemId.ToString();
            OpenContents = RareGetItemList;
            UpdateOpenContent();
        }
        CDTimelineWrite.Get.IsItemSlot = true;
        CDTimelineWrite.Get.IsOpenContent = true;
        CDTimelineWrite.Get.IsObjectLevel = true;
        CDTimelineWrite.Get.Desc = GameFeedData.Desc;
        CDTimelineWrite.Get.UpGradeLv = ItemData.Grade;
        ItemSlotLeft.SetItem(mItemID, Ref_IconDataType.ITEM);
    }
    // 염색
    public void SetGameFeedWrite_Dye(Ref_GameFeed RefGameFeed, int ItemId, GameFeed_DyeColor DyeColor, bool IsShareWrite = false)
    {
        mItemID = ItemId;
        if (IsShareWrite == false)
        {            
            SetGameFeedWrite(RefGameFeed);
            Value1 = ItemId.ToString();
            Value2 = DyeColor.ToJson();
        }
        CDTimelineWrite.Get.IsItemSlot = true;
        CDTimelineWrite.Get.IsDyeColor = true;
        CDTimelineWrite.Get.Desc = GameFeedData.Desc;
        ItemSlotLeft.SetItem(mItemID, DyeColor.SkinColorAId, DyeColor.SkinColorBId);
        DBC_ColorListData ColorData = DBC_ColorListData.GetData(DyeColor.ColorId);
        CDTimelineWrite.Get.DyeColorName = ColorData.Name;
        CDTimelineWrite.Get.DyeIconColor = RsUtil.GetColorById(DyeColor.ColorId);
    }

    // 아바타
    public void SetGameFeedWrite_Avatar(Ref_GameFeed RefGameFeed, GameFeed_Avatar ShareAvatar = null, bool IsShareWrite = false)
    {        
        if(IsShareWrite == false)
        {        
            SetGameFeedWrite(RefGameFeed);
        }
        CDTimelineWrite.Get.Desc = GameFeedData.Desc;
        GameFeed_Avatar GameFeedChar = IsShareWrite ? ShareAvatar : RsGlobalUserMgr.Get.MyData.Char.GetGameFeedAvatar();
        CDChar CDChar = new CDChar();
        CDChar.SetByDB(GameFeedChar);
        
        AvatarObjectHandler.InitCustomObject(CDChar);
        AvatarObjectHandler.SettingStartAnimInfo(Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.Normal);
        if (AvatarObjectHandler.SkelAnimControl != null)
        {
            AvatarObjectHandler.SkelAnimControl.SetPause(true);
        }
        if (IsShareWrite == false)
        {            
            Value1 = null;
            Value2 = GameFeedChar.ToJson();
        }
    }
    // 마켓-Valrinor
    public void SetGameFeedWrite_Market_Valrinor(Ref_GameFeed RefGameFeed, UserMarketSale MarketItem)
    {
        SetGameFeedWrite(RefGameFeed);

        CDTimelineWrite.Get.IsMarket = true;
        mItemID = MarketItem.itemId;
        SetItemMarket(mItemID, MarketItem.skinColorIdA, MarketItem.skinColorIdB);
        CDTimelineWrite.Get.MarketItemPrice = (int)(MarketItem.itemPrice * MarketItem.itemCount);
        CDTimelineWrite.Get.MarketItemCount = MarketItem.itemCount;



        GameFeed_Market Market = new GameFeed_Market();
        Market.ItemID = mItemID;
        Market.ItemCount = MarketItem.itemCount;
        Market.ItemPrictValue = (int)(MarketItem.itemPrice * MarketItem.itemCount);
        Market.SkinColorAId = MarketItem.skinColorIdA;
        Market.SkinColorBId = MarketItem.skinColorIdB;
        Value1 = MarketItem.dressroomItemId.ToString();
        Value2 = Market.ToJson();
    }

    // 각성 
    public void SetGameFeedWrite_Field(Ref_GameFeed RefGameFeed, byte[] screenshotBytes, int SizeX, int SizeY)
    {        
        SetGameFeedWrite(RefGameFeed);
        CDTimelineWrite.Get.Desc = GameFeedData.Desc;
        CDTimelineWrite.Get.IsField = true;
        Value1 = null;
        Value2 = null;
        CaptureSizeX = SizeX;
        CaptureSizeY = SizeY;
        FieldCaptureTexture2d = new Texture2D(CaptureSizeX, CaptureSizeY, TextureFormat.RGB24, true);
        FieldCaptureTexture2d.LoadImage(screenshotBytes);
        CaptureSizeX = FieldCaptureTexture2d.width;
        CaptureSizeY = FieldCaptureTexture2d.height;        
        ImageCrop(FieldCaptureTexture2d);
    }

    /// <summary>
    /// Rebuilds a received article for resharing. The author block is filled from the article, then
    /// GameFeed is switched to the shared type so each per-kind call resolves that type's
    /// GameFeedData. The calls run with IsShareWrite true, parsing ids from value1 and objects from
    /// value2. GameFeed ends as SHARE, so tags and value2 follow the share rules and the sent
    /// value1 is the shared article id.
    /// </summary>
    public void SetGameFeedWrite_Share(Ref_GameFeed RefGameFeed, Article ShareArticle, Texture imgField = null)
    {
        SetGameFeedWrite(RefGameFeed);
        RsUtil.SetProfileImage(ShareArticle.profileUrl, ShareUserPhoto);
        CDTimelineWrite.Get.ShareText = ShareArticle.content;
        CDTimelineWrite.Get.ShareLevel = ShareArticle.level.ToString();
        CDTimelineWrite.Get.ShareNickName = ShareArticle.nickname;
        CDTimelineWrite.Get.ShareTime = RsUtil.GetTimeToString(RsUtil.UnixTimeStampToDateTime(ShareArticle.regTime));
        Value1 = ShareArticle.articleId;
        Value2 = null;
        // Because CDTimelineWrite.Get.GameFeed stays SHARE, SetItem and SetItemMarket in these
        // branches take ItemDesc from the SHARE row, while Desc comes from the shared type's row.
        GameFeed = (Ref_GameFeed)ShareArticle.gameFeed.type;
        ArticleShareAuthorId = ShareArticle.authorId;
        if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.REQUEST)
        {
            GameFeed_Request Request = RsNetFunction.ToObject<GameFeed_Request>(ShareArticle.gameFeed.value2);
            if (Request != null)
            {
                SetItem(Request.ItemID);
                CDTimelineWrite.Get.IsRequest = true;
                CDTimelineWrite.Get.Request_RewardValue = Request.ItemPrictValue;
                CDTimelineWrite.Get.Request_Status = Request.ItemCount;
            }
        }

        else if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.ACHIEVEMENT)
        {
            // Convert.ToInt32 parses the numeric id stored as text in value1; non-numeric text
            // throws a FormatException.
            SetGameFeedWrite_Achieve(Ref_GameFeed.ACHIEVEMENT, Convert.ToInt32(ShareArticle.gameFeed.value1), true);
        }

        else if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.FOOD)
        {
            SetGameFeedWrite_Food(Ref_GameFeed.FOOD, Convert.ToInt32(ShareArticle.gameFeed.value1), 0, true);
        }

        else if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.LEVELUP)
        {
            SetGameFeedWrite_Levelup(Ref_GameFeed.LEVELUP, Convert.ToInt32(ShareArticle.gameFeed.value1), true);
        }
        else if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.ZONEOPEN)
        {
            SetGameFeedWrite_ZoneOpen(Ref_GameFeed.ZONEOPEN, Convert.ToInt32(ShareArticle.gameFeed.value1), true);
        }

        else if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.CRAFT)
        {
            SetGameFeedWrite_Craft(Ref_GameFeed.CRAFT, Convert.ToInt32(ShareArticle.gameFeed.value1), null, true);
        }

        else if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.UPGRADE)
        {
            SetGameFeedWrite_Upgrade(Ref_GameFeed.UPGRADE, Convert.ToInt32(ShareArticle.gameFeed.value1), null, true);
        }

        else if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.DYE)
        {
            GameFeed_DyeColor ColorId = RsNetFunction.ToObject<GameFeed_DyeColor>(ShareArticle.gameFeed.value2);
            SetGameFeedWrite_Dye(Ref_GameFeed.DYE, Convert.ToInt32(ShareArticle.gameFeed.value1), ColorId, true);
        }

        else if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.AVATAR)
        {
            GameFeed_Avatar Avatar = RsNetFunction.ToObject<GameFeed_Avatar>(ShareArticle.gameFeed.value2);
            SetGameFeedWrite_Avatar(Ref_GameFeed.AVATAR,Avatar, true);
        }
        else if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.MARKET)
        {
            GameFeed_Market Market = RsNetFunction.ToObject<GameFeed_Market>(ShareArticle.gameFeed.value2);
            DBC_ItemData GetItem = DBC_ItemData.GetData(Market.ItemID);           
            mItemID = Market.ItemID;
            CDTimelineWrite.Get.IsMarket = true;
            SetItemMarket (mItemID, Market.SkinColorAId, Market.SkinColorBId);
            CDTimelineWrite.Get.MarketItemPrice = Market.ItemPrictValue;
            CDTimelineWrite.Get.MarketItemCount = Market.ItemCount;
                    
            
        }
        else if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.FIELD)
        {
            CDTimelineWrite.Get.Desc = GameFeedData.Desc;
            CDTimelineWrite.Get.IsField = true;
            FieldTexture.mainTexture = imgField;
        }
        // For these four kinds the open-content list is stored in value2 as GameFeed_OpenContent
        // JSON; it replaces OpenContents, and UpdateOpenContent refreshes the icons and flags from
        // it.
        if (ShareArticle.gameFeed.type == (int)Ref_GameFeed.LEVELUP || ShareArticle.gameFeed.type == (int)Ref_GameFeed.ZONEOPEN
            || ShareArticle.gameFeed.type == (int)Ref_GameFeed.CRAFT || ShareArticle.gameFeed.type == (int)Ref_GameFeed.UPGRADE)
        {
            GameFeed_OpenContent OpenContent = RsNetFunction.ToObject<GameFeed_OpenContent>(ShareArticle.gameFeed.value2);
            OpenContents = OpenContent.ContentInfoList;
            UpdateOpenContent();
        }
        // The kind is set back to SHARE last, after every branch has used the shared type.
        GameFeed = Ref_GameFeed.SHARE;
    }

    private Texture2D GetCaptureImage()
    {
        return FieldCaptureTexture2d;
    }

    // 마켓
    public void SetGameFeedWrite_Market(Ref_GameFeed RefGameFeed, CDMarketItem MarketItem)
    {
        SetGameFeedWrite(RefGameFeed);

        CDTimelineWrite.Get.IsMarket = true;
        mItemID = MarketItem.ItemId;
        SetItemMarket(mItemID, MarketItem.SkinColorIdA, MarketItem.SkinColorIdB);
        CDTimelineWrite.Get.MarketItemPrice = MarketItem.RewardAllValue;
        CDTimelineWrite.Get.MarketItemCount = MarketItem.ItemCount;

        

        GameFeed_Market Market = new GameFeed_Market();
        Market.ItemID = mItemID;
        Market.ItemCount = MarketItem.ItemCount;
        Market.ItemPrictValue = MarketItem.RewardAllValue;
        Market.SkinColorAId = MarketItem.SkinColorIdA;
        Market.SkinColorBId = MarketItem.SkinColorIdB;
        Value1 = MarketItem.UniqueKey.ToString();
        Value2 = Market.ToJson();
       
    }

    /// <summary>
    /// REQUEST, MARKET and FOOD posts get the ad button text, SHARE takes its text from the UI
    /// string table, and every other kind gets the post text.
    /// </summary>
    private void SetTitle(Ref_GameFeed GameFeed)
    {
        switch (GameFeed)
        {
            case Ref_GameFeed.REQUEST:
            case Ref_GameFeed.MARKET:
            case Ref_GameFeed.FOOD:
                CDTimelineWrite.Get.Title = RsString.Get(Ref_GameString.Btn_Timeline_Ad);
                break;
            case Ref_GameFeed.SHARE:
                CDTimelineWrite.Get.Title = RsString.Get(Ref_UIString.Btn_Timeline_Share);
                break;
            default:
                CDTimelineWrite.Get.Title = RsString.Get(Ref_GameString.Btn_Timeline_Post);
                break;
        }
    }

    /// <summary>
    /// Fills the name and the feed description from the row of the kind in the context, then shows
    /// the item in RequestItem; it must run after the kind is stored.
    /// </summary>
    private void SetItem(int ItemId)
    {
        DBC_ItemData ItemData = DBC_ItemData.GetData(ItemId);
        DBC_GameFeed GameFeedData = DBC_GameFeed.GetData(CDTimelineWrite.Get.GameFeed);
        CDTimelineWrite.Get.ItemName = ItemData.Name;
        CDTimelineWrite.Get.ItemDesc = GameFeedData.Desc;
        RequestItem.SetItem(ItemId, Ref_IconDataType.ITEM);
    }
    
    private void SetItemMarket(int ItemId, int SkinColorA, int SkinColorB)
    {
        DBC_ItemData ItemData = DBC_ItemData.GetData(ItemId);
        DBC_GameFeed GameFeedData = DBC_GameFeed.GetData(CDTimelineWrite.Get.GameFeed);
        CDTimelineWrite.Get.ItemName = ItemData.Name;
        CDTimelineWrite.Get.ItemDesc = GameFeedData.Desc;
        MarketItem.SetItem(ItemId, SkinColorA, SkinColorB);
    }

    /// <summary>
    /// Joins the tags with commas: ["A","B","C"] gives "A,B,C", a single tag stays as it is, and an
    /// empty list gives an empty string.
    /// </summary>
    private string GetTag()
    {
        List<string> TagList = GetArticleTags();
        string Tags = string.Empty;
        for (int Index = 0; Index < TagList.Count; ++Index)
        {
            if (Index == 0)
            {
                Tags = TagList[Index];
            }
            else
            {
                Tags = string.Format("{0},{1}", Tags, TagList[Index]);
            }
        }
        return Tags;
    }

    /// <summary>
    /// Builds tags from the feed row's TagArray, whose entries are format strings filled with
    /// names, counts or levels for the current kind. SHARE and unlisted kinds add nothing at this
    /// step.
    /// </summary>
    private List<string> GetArticleTags()
    {
        List<string> TagList = new List<string>();
        switch (GameFeed)
        {
            case Ref_GameFeed.REQUEST:
                TagList.Add(GameFeedData.TagArray[0]);
                TagList.Add(string.Format(GameFeedData.TagArray[1], ItemData.Name));
                break;
            case Ref_GameFeed.FOOD:
                TagList.Add(GameFeedData.TagArray[0]);
                TagList.Add(string.Format(GameFeedData.TagArray[1], ItemData.Name));
                TagList.Add(string.Format(GameFeedData.TagArray[2], ItemCount));
                break;

            case Ref_GameFeed.LEVELUP:
                TagList.Add(string.Format(GameFeedData.TagArray[0], CDTimelineWrite.Get.Levelup.ToString()));
                break;

            case Ref_GameFeed.ZONEOPEN:
                DBC_ZoneList ZoneData = DBC_ZoneList.GetData(CDTimelineWrite.Get.ZoneID);
                TagList.Add(string.Format(GameFeedData.TagArray[0], ZoneData.Name));
                break;

            case Ref_GameFeed.UPGRADE:
                TagList.Add(string.Format(GameFeedData.TagArray[0], ItemData.Name, ItemData.Grade));
                break;

            case Ref_GameFeed.CRAFT:
                TagList.Add(string.Format(GameFeedData.TagArray[0], ItemData.Name));
                break;

            case Ref_GameFeed.DYE:
                TagList.Add(string.Format(GameFeedData.TagArray[0], ItemData.Name));
                TagList.Add(string.Format(GameFeedData.TagArray[1], CDTimelineWrite.Get.DyeColorName));
                break;

            case Ref_GameFeed.ACHIEVEMENT:
                TagList.Add(string.Format(GameFeedData.TagArray[0], CDTimelineWrite.Get.AchieveTitle));
                break;

            case Ref_GameFeed.MARKET:
                TagList.Add(GameFeedData.TagArray[0]);
                TagList.Add(string.Format(GameFeedData.TagArray[1], ItemData.Name));
                break;
            case Ref_GameFeed.FIELD:
                TagList.Add(GameFeedData.TagArray[0]);
                break;
            case Ref_GameFeed.AVATAR:
                TagList.Add(GameFeedData.TagArray[0]);
                // One tag is added for each item the current user has equipped. The Eye slot is
                // tagged with the name of its SkinColorAId color, and every other slot with the
                // item name.
                Dictionary<RsDBChar.eEquip, CDEquipItem> DicEquipment = RsGlobalUserMgr.Get.MyData.Char.EquipItems;
                IDictionaryEnumerator em = DicEquipment.GetEnumerator();
                while (em.MoveNext())
                {
                    CDEquipItem EquipItem = em.Value as CDEquipItem;
                    RsDBChar.eEquip key = (RsDBChar.eEquip)(int)em.Key;
                    if (key == RsDBChar.eEquip.Eye)
                    {
                        DBC_ColorListData ColorListData = DBC_ColorListData.GetData(EquipItem.ItemData.SkinColorAId);
                        TagList.Add(string.Format(GameFeedData.TagArray[1], ColorListData.Name));
                    }
                    else
                    {
                        TagList.Add(string.Format(GameFeedData.TagArray[1], EquipItem.ItemData.Name));
                    }

                }
                break;
        }

        // The four open-content kinds also get a TagArray[1] tag for each zone or item in
        // OpenContents; entries whose row is missing are skipped.
        if (GameFeed == Ref_GameFeed.LEVELUP || GameFeed == Ref_GameFeed.ZONEOPEN
            || GameFeed == Ref_GameFeed.UPGRADE || GameFeed == Ref_GameFeed.CRAFT)
        {
            foreach (ContentInfo DataContentInfo in OpenContents)
            {
                if (DataContentInfo.Type == Ref_OpenContentType.ZONEOPEN)
                {
                    DBC_ZoneList GetZone = DBC_ZoneList.GetData(DataContentInfo.ID);
                    if (GetZone != null)
                    {
                        string str = string.Format(GameFeedData.TagArray[1], GetZone.Name);
                        TagList.Add(str);
                    }
                }
                else if (DataContentInfo.Type == Ref_OpenContentType.ITEM)
                {
                    DBC_ItemData GetItem = DBC_ItemData.GetData(DataContentInfo.ID);
                    if (GetItem != null)
                    {
                        string str = string.Format(GameFeedData.TagArray[1], GetItem.Name);
                        TagList.Add(str);
                    }
                }
            }
        }
        // Spaces and '#' are stripped from every tag, so "#Iron Sword" becomes "IronSword".
        for (int Index = 0; Index < TagList.Count; Index++)
        {
            TagList[Index] = TagList[Index].Replace(" ", string.Empty);
            TagList[Index] = TagList[Index].Replace("#", string.Empty);
        }
        return TagList;
    }

    /// <summary>
    /// Fills one icon per content, up to three; icons past the list's count keep their earlier
    /// state until Init empties them. IsOpenContent is true when the list has any entry, and
    /// IsOpenContentMore is true when it has more than three: five entries fill icons 0 to 2 and
    /// set both flags.
    /// </summary>
    private void UpdateOpenContent()
    {
        for (int Index = 0; Index < OpenContents.Count && Index < 3; ++Index)
        {
            OpenContentIcon[Index].SetItem(OpenContents[Index].ID, OpenContents[Index].Type);
        }
        CDTimelineWrite.Get.IsOpenContent = OpenContents.Count == 0 ? false : true;
        CDTimelineWrite.Get.IsOpenContentMore = OpenContents.Count > 3 ? true : false;
    }


    public UITexture ImgCaptureRender;

    /// <summary>
    /// Replaces the placeholder text with empty in the label itself, then returns the label text if
    /// anything besides spaces remains, and otherwise the space-stripped string, which is empty: "a
    /// b" stays "a b", while "   " gives "".
    /// </summary>
    private string GetContent()
    {
        laContent.text = laContent.text.Equals(RsString.Get(Ref_GameString.Timeline_Write_Default)) ? string.Empty : laContent.text;
        string str = laContent.text.Replace(" ", string.Empty);
        RsDebug.Log(eRsDebug.DalneVik, "str.length = " + str.Length);
        return str.Length > 0 ? laContent.text : str;
    }

    // 게임피드 글 작성
    public void OnClickWriteGameFeedArticle()
    {
        if (CDTimelineWrite.Get.IsWrite)
        {
            RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.timeline_write);
            WriteUserArticleReq userReq = new WriteUserArticleReq();
            userReq.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
            userReq.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
            userReq.content = laContent.text.Equals(RsString.Get(Ref_GameString.Timeline_Write_Default)) ? string.Empty : laContent.text;
            userReq.openLevel = Toggleopenlevel.value == true ? 2 : 0;
            userReq.lang = "ko";
            RsTask.Get.Request(RsRequest._Timeline_WriteUserArticle(userReq));
            CloseWindow();
            return;
        }

        switch (CDTimelineWrite.Get.GameFeed)
        {
            case (int)Ref_GameFeed.LEVELUP:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_LEVELUP);
                break;
            case (int)Ref_GameFeed.ZONEOPEN:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_ZONEOPEN);
                break;
            case (int)Ref_GameFeed.UPGRADE:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_UPGRADE);
                break;
            case (int)Ref_GameFeed.CRAFT:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_CRAFT);
                break;
            case (int)Ref_GameFeed.DYE:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_DYE);
                break;
            case (int)Ref_GameFeed.REQUEST:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_REQUEST);
                break;
            case (int)Ref_GameFeed.MARKET:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_MARKET);
                break;
            case (int)Ref_GameFeed.ACHIEVEMENT:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_ACHIEVEMENT);
                break;
            case (int)Ref_GameFeed.AVATAR:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_AVATAR);
                break;
            case (int)Ref_GameFeed.FIELD:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_FIELD);
                break;
            case (int)Ref_GameFeed.FOOD:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_FOOD);
                break;
            case (int)Ref_GameFeed.FORTUNE:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_FORTUNE);
                break;
            // Shares write two logs: the generic share kind, and the timeline_share event carrying
            // the original author's id.
            case (int)Ref_GameFeed.SHARE:
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.gameFeed_SHARE);
                RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.timeline_share, ArticleShareAuthorId);
                break;
        }

        WriteGameFeedArticle Article = new WriteGameFeedArticle();
        Article.authorId = RsGlobalUserMgr.Get.MyData.Profile.UserID;
        Article.nickname = RsGlobalUserMgr.Get.MyData.Profile.NickName;
        Article.level = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
        Article.content = GetContent();
        Article.imageUrl = string.Empty;
        Article.thumbnailUrl = string.Empty;
        Article.openLevel = Toggleopenlevel.value == true ? 2 : 0;
        // The type comes from the context, so a reshare is sent as SHARE whatever the original
        // article's kind was.
        Article.type = CDTimelineWrite.Get.GameFeed;
        Article.tag = GetTag();
        Article.value1 = Value1;
        Article.value2 = GetGameFeedValue();
        StartCoroutine(WriteGameFeedReq(Article));
    }


    /// <summary>
    /// Checks every entry of the banned-word table as a substring. On the first match it shows the
    /// Cannot_Write_Ngword message naming that word and returns true; otherwise it returns false.
    /// </summary>
    private bool IsExistNgWord(string str, bool IsNickName = false, bool IsArticle = false)
    {
        List<DBC_NgWord> NgWordList = DBC_NgWord.GetAll();
        foreach (DBC_NgWord Data in NgWordList)
        {
            if (str.Contains(Data.NgWord))
            {
                RsString.MsgBox(Ref_MessageBox.Cannot_Write_Ngword, null, Data.NgWord);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only a FIELD post on the Valrinor network kind takes the image path. It shows the wait
    /// window and yields five frames, then writes a full JPEG and a thumbnail at quality 80 under a
    /// unique name. It sets the article's URLs to the file names and waits for the upload. Every
    /// path then sends the request and deletes the temporary files.
    /// </summary>
    private IEnumerator WriteGameFeedReq(WriteGameFeedArticle Article)
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor && GameFeed == Ref_GameFeed.FIELD)
        {
            RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            Texture2D texture2d = GetCaptureImage();
            // 업로드 하기
            string fileName = MakeUniqueFileName();
            string SaveFileName = string.Format("{0}{1}", fileName, ".jpg");
            string SaveThumbnailFileName = string.Format("{0}{1}", fileName, "_thumb.jpg");
            SavePath = RsUtil.pathForDocumentsFile(SaveFileName);
            SaveThumbnailPath = RsUtil.pathForDocumentsFile(SaveThumbnailFileName);
            using (FileStream fs = File.Create(SavePath))
            {
                Texture2D resizeTexture = texture2d;
                // The full image is scaled to FullSizeY high, with the width kept in proportion: a
                // 1080×1080 capture becomes 1024×1024.
                resizeTexture = ResizeTexture(resizeTexture, new Vector2(GetRateWidth(CaptureSizeX, CaptureSizeY, FullSizeY), FullSizeY));
                var data = resizeTexture.EncodeToJPG(80);
                fs.Write(data, 0, data.Length);
            }

            using (FileStream fs = File.Create(SaveThumbnailPath))
            {
                Texture2D resizeTexture = texture2d;
                // Captures narrower than ThumbnailSize.x are not scaled. Wider ones go to 616 wide
                // in proportion, so 1080×1080 becomes 616×616, and ThumbnaiImageCreate then keeps
                // rows 158 to 457, giving 616×300.
                if (CaptureSizeX < ThumbnailSize.x)
                {
                }
                else
                {
                    resizeTexture = ResizeTexture(resizeTexture, new Vector2(ThumbnailSize.x, GetRateHeight(CaptureSizeX, CaptureSizeY, (int)ThumbnailSize.x)));
                }
                resizeTexture = ThumbnaiImageCreate(resizeTexture);
                var data = resizeTexture.EncodeToJPG(80);
                fs.Write(data, 0, data.Length);
            }

            Article.imageUrl = SaveFileName;
            Article.thumbnailUrl = SaveThumbnailFileName;
            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                List<string> UploadingeNames = new List<string>();
                UploadingeNames.Add(SaveFileName);
                UploadingeNames.Add(SaveThumbnailFileName);
                yield return RsAWSMgr.Get.Co_PostImage(UploadingeNames);
            }
        }
        RsTask.Get.Request(RsRequest._Timeline_WriteGameFeedArticle(Article));
        // This runs on every path; File.Exists returns false for a null or unset path, so
        // non-image posts delete nothing.
        DeleteTempImage();
        yield return null;
    }

    /// <summary>
    /// Writes the same full-size and thumbnail JPEGs as WriteGameFeedReq from the given texture;
    /// SavePath and SaveThumbnailPath must already be set.
    /// </summary>
    private IEnumerator CreateFieldImg(Texture2D texture2d)
    {
        ImgCaptureRender.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        Rect Source = GetCropRect();
        Texture2D NewTex = RsUIRenderCamMgr.Get.GetRenderTexture(Source);
        using (FileStream fs = File.Create(SavePath))
        {
            Texture2D resizeTexture = texture2d;
            resizeTexture = ResizeTexture(resizeTexture, new Vector2(GetRateWidth(CaptureSizeX, CaptureSizeY, FullSizeY), FullSizeY));
            var data = resizeTexture.EncodeToJPG(80);
            fs.Write(data, 0, data.Length);
        }

        using (FileStream fs = File.Create(SaveThumbnailPath))
        {
            Texture2D resizeTexture = texture2d;
            if (CaptureSizeX < ThumbnailSize.x)
            {
            }
            else
            {
                resizeTexture = ResizeTexture(resizeTexture, new Vector2(ThumbnailSize.x, GetRateHeight(CaptureSizeX, CaptureSizeY, (int)ThumbnailSize.x)));
            }
            resizeTexture = ThumbnaiImageCreate(resizeTexture);
            var data = resizeTexture.EncodeToJPG(80);
            fs.Write(data, 0, data.Length);
        }
        yield return null;
    }


    /// <summary>
    /// Enables the capture render for one frame, reads the square crop region through
    /// RsUIRenderCamMgr, hides the render again and shows the result in FieldTexture.
    /// </summary>
    private IEnumerator ImageCopy()
    {
        ImgCaptureRender.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        Rect Source = GetCropRect();
        Texture2D NewTex = RsUIRenderCamMgr.Get.GetRenderTexture(Source);
        ImgCaptureRender.gameObject.SetActive(false);
        FieldTexture.mainTexture = NewTex;
        yield return null;
    }

    /// <summary>
    /// Returns a square as wide as the screen, centered vertically: a 1080×1920 screen gives x 0, y
    /// 420, size 1080×1080. On a landscape screen y becomes negative.
    /// </summary>
    private Rect GetCropRect()
    {
        Texture2D CaptureTexture = (Texture2D)ImgCaptureRender.mainTexture;
        int x = 0;
        int y = 0;
        int Width = CaptureTexture.width;
        int Height = CaptureTexture.height;

        Width = Screen.width;
        Height = Screen.height;

        y = (Height - Width) / 2;

        int CropWidth = Width;
        int CropHeight = Width;
        return new Rect(x, y, CropWidth, CropHeight);
    }
    /// <summary>
    /// Keeps the centered square of a portrait image. GetPixels is row-major from the bottom, so
    /// starting the copy at Middle × width skips Middle rows: 1080×1920 gives Middle 420 and copies
    /// 1080×1080 pixels. The height must be at least the width; otherwise the offset is negative
    /// and Array.Copy throws.
    /// </summary>
    private void ImageCrop(Texture2D texture)
    {
        Texture2D CaptureTexture = texture;
        Color[] pix = CaptureTexture.GetPixels(0, 0, CaptureTexture.width, CaptureTexture.height);
        int Middle = (CaptureTexture.height - CaptureTexture.width) / 2;
        int TargetHeight = CaptureTexture.width;
        int TargetWidth = CaptureTexture.width;
        int TargetTop = CaptureTexture.width;
        Texture2D destTex = new Texture2D(TargetWidth, TargetHeight, TextureFormat.RGB24, false);
        Color[] ColorData = new Color[TargetWidth * TargetHeight];
        System.Array.Copy(pix, Middle * TargetWidth, ColorData, 0, TargetWidth * TargetHeight);
        destTex.SetPixels(0, 0, TargetWidth, TargetHeight, ColorData, 0);
        destTex.Apply();
        FieldTexture.mainTexture = destTex;
    }

    /// <summary>
    /// Keeps a centered horizontal band. Images at least ThumbnailSize.x wide keep ThumbnailSize.y
    /// rows. Narrower ones keep the same aspect as 616×300: a width of 500 gives (500/616)×300 =
    /// 243 rows, starting at (height − 243)/2. The image's height must cover the band, or the copy
    /// throws.
    /// </summary>
    private Texture2D ThumbnaiImageCreate(Texture2D texture)
    {
        Texture2D CaptureTexture = texture;
        Color[] pix = CaptureTexture.GetPixels(0, 0, CaptureTexture.width, CaptureTexture.height);

        int Middle = 0;
        int TargetWidth = 0;
        int TargetHeight = 0;

        if (CaptureTexture.width >= ThumbnailSize.x)
        {
            Middle = (CaptureTexture.height - (int)ThumbnailSize.y) / 2;
            TargetWidth = CaptureTexture.width;
            TargetHeight = (int)ThumbnailSize.y;
        }
        else
        {
            TargetWidth = CaptureTexture.width;
            TargetHeight = GetRateHeight((int)ThumbnailSize.x, (int)ThumbnailSize.y, CaptureTexture.width);
            Middle = (CaptureTexture.height - TargetHeight) / 2;
        }

        Texture2D destTex = new Texture2D(TargetWidth, TargetHeight, TextureFormat.RGB24, false);
        Color[] ColorData = new Color[TargetWidth * TargetHeight];
        System.Array.Copy(pix, Middle * TargetWidth, ColorData, 0, TargetWidth * TargetHeight);
        destTex.SetPixels(0, 0, TargetWidth, TargetHeight, ColorData, 0);
        destTex.Apply();
        return destTex;
    }
    /// <summary>
    /// REQUEST packs the item id, count and reward into JSON. Four kinds pass Value2 through, and
    /// the open-content kinds serialize OpenContents. FOOD, FIELD, SHARE and any other kind return
    /// null.
    /// </summary>
    private string GetGameFeedValue()
    {
        string Value = null;

        switch (GameFeed)
        {
            case Ref_GameFeed.REQUEST:
                Value = (new GameFeed_Request
                {
                    ItemID = mItemID,
                    ItemCount = CDTimelineWrite.Get.Request_Status,
                    ItemPrictValue = CDTimelineWrite.Get.Request_RewardValue
                }).ToJson();
                break;

            case Ref_GameFeed.AVATAR:
            case Ref_GameFeed.ACHIEVEMENT:
            case Ref_GameFeed.DYE:
            case Ref_GameFeed.MARKET:
                Value = Value2;
                break;

            case Ref_GameFeed.LEVELUP:
            case Ref_GameFeed.ZONEOPEN:
            case Ref_GameFeed.CRAFT:
            case Ref_GameFeed.UPGRADE:
                Value = (new GameFeed_OpenContent { ContentInfoList = OpenContents }).ToJson();
                break;
        }
        return Value;
    }

    /// <summary>
    /// Newlines become spaces, and the remaining count is the maximum minus the label length,
    /// floored at 0: with a maximum of 200 and 30 characters it is 170.
    /// </summary>
    public void OnChangeInput(UILabel label)
    {
        InputContent.value = InputContent.value.Replace("\n", " ");
        CDTimelineWrite.Get.RemainText = Math.Max(0, RsServerConstants.Get.TIMELINE_BODY_TEXT_MAX - label.text.Length);
        EventExecuteUpdateInfo();
    }

    /// <summary>
    /// Asks for confirmation before closing when RemainText is below GUESTBOOK_BODY_TEXT_MAX; OK
    /// closes the window and Cancel keeps it open. Otherwise the window closes at once.
    /// </summary>
    public void OnClickClose()
    {
        if (CDTimelineWrite.Get.RemainText < RsServerConstants.Get.GUESTBOOK_BODY_TEXT_MAX)
        {
            RsString.MsgBox(Ref_MessageBox.Timeline_Close_Ask, (RsUIMessageBox msgBox, Type_MessageBoxResult result) =>
            {
                if (result == Type_MessageBoxResult.OK)
                {
                    CloseWindow();
                }

                else if (result == Type_MessageBoxResult.Cancel)
                {
                }
            });
            return;
        }
        CloseWindow();
    }

    /// <summary>
    /// The new GUID makes each name unique; it is prefixed with the hash code of the user id
    /// string.
    /// </summary>
    string MakeUniqueFileName()
    {
        string FileName = RsNetwork.Get.UserID.GetHashCode().ToString() + Guid.NewGuid().ToString();
        return FileName;
    }

    /// <summary>
    /// The target size is truncated to whole pixels before scaling.
    /// </summary>
    public static Texture2D ResizeTexture(Texture2D source, Vector2 size)
    {
        return ScaleTexture(source, (int)size.x, (int)size.y);
    }

    /// <summary>
    /// Samples the source bilinearly for each pixel of a new texture of the target size and format.
    /// Pixel px maps to column px % width and row px / width, each scaled by 1/size: for a 4×2
    /// target, px 5 samples u 0.25, v 0.5.
    /// </summary>
    private static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);
        float incX = (1.0f / targetWidth);
        float incY = (1.0f / targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * ((float)Mathf.Floor(px / targetWidth)));
        }
        result.SetPixels(rpixels, 0);
        result.Apply();
        return result;
    }

    /// <summary>
    /// Height that keeps the aspect at a given width: a 1080×1920 image at width 616 gives
    /// (616/1080)×1920 = 1095, after truncation.
    /// </summary>
    private int GetRateHeight(int oriW, int oriH, int targetWidth)
    {
        return (int)(((float)targetWidth / (float)oriW) * (float)oriH);
    }

    /// <summary>
    /// Width that keeps the aspect at a given height: a 1080×1920 image at height 1024 gives
    /// (1024/1920)×1080 = 576.
    /// </summary>
    private int GetRateWidth(int oriW, int oriH, int targetHeight)
    {
        return (int)(((float)targetHeight / (float)oriH) * (float)oriW);
    }

    /// <summary>
    /// Unity calls this when the app quits, so temporary images from an unfinished send are
    /// removed.
    /// </summary>
    public void OnApplicationQuit()
    {
        DeleteTempImage();
    }

    private void DeleteTempImage()
    {
        if (File.Exists(SavePath))
        {
            File.Delete(SavePath);
        }

        if (File.Exists(SaveThumbnailPath))
        {
            File.Delete(SaveThumbnailPath);
        }
    }

    /// <summary>
    /// Passes the full decoded screenshot, not the cropped square, to the preview window; it is
    /// null when no field capture has been set since the last Init.
    /// </summary>
    public void OnClickPreview()
    {
        Texture2D Field = GetCaptureImage();
        RsUIMode.WindowTimelineCapturePreview.SetFieldImage(Field);
        RsUIWindow.ShowWindow(RsUIMode.WindowTimelineCapturePreview);
    }

}
