/*
 * Runs an in-game debug console: typed dot-separated commands are checked in turn as help
 * requests, as client-only actions (log masks, login status, frame rate, UI test hooks) and,
 * failing both, as server cheat requests whose response updates local user data. Output lives in
 * m_ConsoleList, and a list view fills its slots from that list through
 * OnItemConsolelotIndexChanged once UpdateScrollView has pushed the new length. The text in
 * m_Input stays in place while a server request is pending, because the response handlers read it
 * back as the sent command and clear it. MakeCheatRequest_Valrinor turns the same command syntax
 * into request objects for the Valrinor backend without sending them. The file can also spawn
 * wandering random test characters and start or stop their movement through a shared static flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class RsUIWindowCheatConsole : RsUIWindow
{
    public RsUIListView m_ConsoleUIListView;
    /// <summary>
    /// Slot components indexed by child order under the list view; the list view callback uses
    /// item.listIndex directly as an index into this array.
    /// </summary>
    private RsUIConsoleSlot[] m_ConslotSlots;
    /// <summary>
    /// Backing text for the console, one entry per displayed line, where an empty string gives a
    /// blank line. This class only ever appends to it, and the list view learns the new length only
    /// through UpdateScrollView.
    /// </summary>
    public List<string> m_ConsoleList = new List<string>();
    /// <summary>
    /// Exact, case-sensitive strings that IsShowCheatListCommand treats as help requests. '.log'
    /// here only prints the log help, while longer forms such as '.log.init' go on to
    /// IsCheckClientTestCommand.
    /// </summary>
    private string[] cheatCommandArray = { ".item", ".level", ".value", ".all", ".log" };

    public UIInput m_Input;
    public UILabel m_ResultLabel;
    public UILabel m_BuildLabel;
    public UILabel m_RevisionLabel;
    public UILabel m_TestCharCountLabel;

    /// <summary>
    /// Copied into every REQ_CHEAT_COMMAND as IgnoreInventoryMaxCheck.
    /// </summary>
    public bool IsIgnoreInvenCount = true;

    private int CheatOpenZoneID;

    /// <summary>
    /// Shared by all instances and read each time a test character is spawned; change it through
    /// RandomCharMoveProcess so that characters already spawned follow the new value.
    /// </summary>
    protected static bool mRandomCharMoveProcess = true;

    /// <summary>
    /// Static count of test characters made so far; it names the next one and is shown as '+N' in
    /// m_TestCharCountLabel.
    /// </summary>
    public static int RandomTestIndex = 0;

    /// <summary>
    /// Outcome of MakeCheatRequest_Valrinor, telling the caller whether request objects were built.
    /// </summary>
    public enum eMakeCheatResult
    {
        Failed,
        Success,
        OnlyClientVer,
    }
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (m_ConsoleUIListView != null)
        {
            // GetComponentsInChildren fixes the array length, and the loop then refills each index
            // from the direct child at that position, so index i matches child i. GetChild(i)
            // needs at least as many direct children as slots found.
            m_ConslotSlots = m_ConsoleUIListView.GetComponentsInChildren<RsUIConsoleSlot>();

            if (m_ConslotSlots != null)
            {
                for (int i = 0; i < m_ConslotSlots.Length; ++i)
                {
                    m_ConslotSlots[i] = m_ConsoleUIListView.transform.GetChild(i).GetComponent<RsUIConsoleSlot>();
                }
            }
        }

        // Registers the callback that fills a slot whenever the list view shows a different real
        // index in it.
        m_ConsoleUIListView.onListViewItemChanged = OnItemConsolelotIndexChanged;

        RsUtil.SetActive(m_BuildLabel, true);
        RsUtil.SetActive(m_RevisionLabel, true);

        // The build and revision labels are filled once, when the UI wakes, and not again when the
        // window is shown.
        RsUtil.SetLabelText(m_BuildLabel, string.Format("Build Version : {0}", RsBuildVersion.BuildVersion));
        RsUtil.SetLabelText(m_RevisionLabel, string.Format("Last Revision : {0}", RsBuildVersion.RevisionNumber));

    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        // Runs every time the window is shown and appends the short help menu. The list is not
        // cleared first, so reopening the window adds the menu again below the earlier output.
        AddConsole(".item  아이템 관련 치트 목록.");
        AddConsole(".level 레벨관련 치트 목록.");
        AddConsole(".value 재화관련 치트 목록.");
        AddConsole(".all   모든 치트 목록.");
        AddConsole("-----------------------------------------");
        UpdateScrollView();
    }

    /// <summary>
    /// Dispatches the typed text in a fixed order: help listings first, then client-only commands
    /// on a lowercased copy, then the server. Help matching uses the original case, so '.ITEM'
    /// skips the help list, then fails the client check as 'item', and is sent to the server as
    /// '.ITEM'.
    /// </summary>
    public void Input_Cheat()
    {
        if (m_Input != null)
        {
            if (m_Input.value == string.Empty)
            {
                return;
            }

            if (IsShowCheatListCommand(m_Input.value))
            {
                m_Input.value = string.Empty;
                return;
            }

            if (IsCheckClientTestCommand(m_Input.value.ToLower()) == true)
            {
                UpdateScrollView();
                m_Input.value = string.Empty;
                return;
            }

            // The input is left filled on this path because Res_CheatCommand_Client reads
            // m_Input.value as the sent text and clears it there. Under the Valrinor kind the
            // coroutine only shows its refusal, so the text stays in the input.
            RequestCheatCommand(m_Input.value);
        }
    }

    /// <summary>
    /// Public entry that skips the parsing in Input_Cheat, so any text passed here goes straight
    /// down the server path.
    /// </summary>
    public void RequestCheatCommand(string msg)
    {
        RsTask.Get.Request( _Cheat_Command(msg) );
    }

    IEnumerator _Cheat_Command(string msg)
    {
        // The wait window is turned on before either branch and off after both, so the refusal
        // branch closes it as well. In the send branch it stays up until the yielded request
        // finishes.
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

        // Under the Valrinor backend, server cheat commands are refused with a message.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsUtil.SetLabelText(m_ResultLabel, "치트키를 사용할 수 없는 상태입니다.");
            RsString.MsgBoxOk("치트키를 사용할 수 없는 상태입니다.");
        }
        else
        {
            REQ_CHEAT_COMMAND req = new REQ_CHEAT_COMMAND();
            req.cheatMessage = msg;
            req.IgnoreInventoryMaxCheck = this.IsIgnoreInvenCount;
            // Res_CheatCommand_Client receives the result of this request.
            yield return RsNetwork.Get.Request<RES_CHEAT_COMMAND>(req, Res_CheatCommand_Client);
        }

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Builds requests for the backend selected by eRsNetworkKind.Valrinor. Nothing is sent from here.
    /// The caller passes the three request objects by ref, and each one is created only when a
    /// command needs it. Success means at least one of them was filled. OnlyClientVer means the
    /// command has no request for this backend. Failed covers unknown keywords, wrong piece counts
    /// and numbers that don't parse.
    /// </summary>
    public eMakeCheatResult MakeCheatRequest_Valrinor(string msg, ref Cheat_UpdateAllUserDataReq cheatUserData, ref Cheat_OpenZoneReq cheatOpenZone, ref ResetQuestReq cheatResetQuest)
    {
        // Splitting on '.' with empty entries removed drops the leading dot and any doubled dots,
        // so '.gold.100' and '..gold..100' both give ['gold', '100']. Keywords are compared
        // case-sensitively, and nothing lowercases them here.
        string[] arr = msg.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

        if (arr.Length < 1)
            return eMakeCheatResult.Failed;

        // Each user-data command below first copies the current state from this user into a fresh
        // network object, then edits only the field it targets.
        var user = RsGlobalUserMgr.Get.MyData;

        if (arr.Length == 1)
        {
            switch (arr[0])
            {
                case "zoneopenall":
                    {
                        if (cheatOpenZone == null)
                            cheatOpenZone = new Cheat_OpenZoneReq();

                        cheatOpenZone.zoneId = 0;
                        return eMakeCheatResult.Success;
                    }
                case "invenslot":
                    {
                        if (cheatUserData == null)
                            cheatUserData = new Cheat_UpdateAllUserDataReq();

                        // cheatUserData is reused when the caller passes one in, but gameData is
                        // replaced by every command that sets it, so a second such command on the
                        // same object overwrites the first one's game data.
                        cheatUserData.gameData = new UserGameData();
                        RsNetEntity.FromCD(cheatUserData.gameData, user.Profile, user.LevelInfo, user.Inventory, user.Tutorial);

                        //data control
                        var data = DBC_InventoryExpandData.GetAll();
                        if (data.Count > 0)
                        {
                            // Sorting by negated CompareTo orders MaxCnt from largest to smallest,
                            // so data[0] is the largest expansion. With MaxCnt values 20, 40 and
                            // 30 the order becomes 40, 30, 20, and the InvenId of the 40 entry is
                            // sent. With no rows, the copied inventoryId is left as it was.
                            data.Sort((DBC_InventoryExpandData left, DBC_InventoryExpandData right) => { return -left.MaxCnt.CompareTo(right.MaxCnt); });

                            cheatUserData.gameData.inventoryId = data[0].InvenId;
                        }

                        return eMakeCheatResult.Success;
                    }
            }

        }
        else if (arr.Length == 2)
        {
            int val = 0;
            // The number is parsed before the keyword is checked, so every two-piece command with
            // a non-numeric value fails, including ones with unknown keywords.
            if (int.TryParse(arr[1], out val) == false)
                return eMakeCheatResult.Failed;

            switch (arr[0])
            {
                case "gold":
                    {
                        if (cheatUserData == null)
                            cheatUserData = new Cheat_UpdateAllUserDataReq();

                        cheatUserData.gameData = new UserGameData();
                        RsNetEntity.FromCD(cheatUserData.gameData, user.Profile, user.LevelInfo, user.Inventory, user.Tutorial);

                        // Adds to the copied value, so a negative value lowers it: 500 gold with
                        // '.gold.-200' sends 300. cash_f and heart below follow the same rule.
                        cheatUserData.gameData.gold += val;
                        return eMakeCheatResult.Success;
                    }
                case "cash_f":
                    {
                        if (cheatUserData == null)
                            cheatUserData = new Cheat_UpdateAllUserDataReq();

                        cheatUserData.gameData = new UserGameData();
                        RsNetEntity.FromCD(cheatUserData.gameData, user.Profile, user.LevelInfo, user.Inventory, user.Tutorial);

                        cheatUserData.gameData.cashFree += val;
                        return eMakeCheatResult.Success;
                    }
                case "heart":
                    {
                        if (cheatUserData == null)
                            cheatUserData = new Cheat_UpdateAllUserDataReq();

                        cheatUserData.gameData = new UserGameData();
                        RsNetEntity.FromCD(cheatUserData.gameData, user.Profile, user.LevelInfo, user.Inventory, user.Tutorial);

                        cheatUserData.gameData.heart += val;
                        return eMakeCheatResult.Success;
                    }

                case "ulv":
                    {
                        if (cheatUserData == null)
                            cheatUserData = new Cheat_UpdateAllUserDataReq();

                        cheatUserData.profile = new UserProfile();
                        cheatUserData.gameData = new UserGameData();
                        RsNetEntity.FromCD(cheatUserData.profile, user.Profile, user.LevelInfo, user.Char);
                        RsNetEntity.FromCD(cheatUserData.gameData, user.Profile, user.LevelInfo, user.Inventory, user.Tutorial);

                        // Clamps the level into 0..MaxUserLevel. With MaxUserLevel 50, '.ulv.99'
                        // sends level 50 and '.ulv.-3' sends 0. The lookup then writes the level
                        // and its exp back through the ref fields.
                        cheatUserData.gameData.level = Mathf.Min(RsNetGameData.Get.MaxUserLevel, Mathf.Max(0, val));
                        RsNetGameData.Get.GetUserLevelInfoByLevel(cheatUserData.gameData.level, ref cheatUserData.gameData.level, ref cheatUserData.gameData.exp);

                        // Profile level is kept equal to the gameData level so the two records
                        // agree.
                        cheatUserData.profile.level = cheatUserData.gameData.level;
                        return eMakeCheatResult.Success;
                    }
                case "uexp":
                    {
                        if (cheatUserData == null)
                            cheatUserData = new Cheat_UpdateAllUserDataReq();

                        cheatUserData.profile = new UserProfile();
                        cheatUserData.gameData = new UserGameData();
                        RsNetEntity.FromCD(cheatUserData.profile, user.Profile, user.LevelInfo, user.Char);
                        RsNetEntity.FromCD(cheatUserData.gameData, user.Profile, user.LevelInfo, user.Inventory, user.Tutorial);

                        ResLevelUpInfo levelUpInfo = null;
                        // Starts from the user's current exp and adds val. levelUpInfo is passed
                        // by value, so the local variable stays null afterwards.
                        RsNetGameData.Get.GetUserLevelInfoByExp(user.LevelInfo.UserExp, val, ref cheatUserData.gameData.level, ref cheatUserData.gameData.exp, levelUpInfo);

                        cheatUserData.profile.level = cheatUserData.gameData.level;
                        return eMakeCheatResult.Success;
                    }
                case "mitem":
                case "uitem":
                case "pitem":
                case "fitem":
                case "eitem":
                    {
                        if (cheatUserData == null)
                            cheatUserData = new Cheat_UpdateAllUserDataReq();

                        // The stack-item change set is created fresh for this keyword, which drops
                        // any earlier stack entries in cheatUserData.
                        cheatUserData.stackItemInventorys = new ModifiedInfo<int, UserStackItem>();
                        List<DBC_ItemData> itemUnitList = new List<DBC_ItemData>();
                        // Only items flagged IsShow are considered. 'pitem' takes placement items
                        // of the produce type, 'fitem' takes furniture or skin placement items,
                        // and 'eitem' takes the eatable subset of what 'fitem' takes.
                        foreach (var item in DBC_ItemData.GetAll())
                        {
                            if (!item.IsShow)
                                continue;

                            if (arr[0] == "mitem" && item.ItemType == Ref_ItemType.MATERIAL)
                            {
                                itemUnitList.Add(item);
                            }

                            if (arr[0] == "uitem" && item.ItemType == Ref_ItemType.USEITEM)
                            {
                                itemUnitList.Add(item);
                            }

                            if (arr[0] == "pitem" && item.ItemType == Ref_ItemType.PLACEITEM && item.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                            {
                                itemUnitList.Add(item);
                            }

                            if (arr[0] == "fitem" && item.ItemType == Ref_ItemType.PLACEITEM)
                            {
                                if (item.PlaceType == Type_ItemPlaceType.FURNITURETYPE ||
                                    item.PlaceType == Type_ItemPlaceType.SKINTYPE)
                                {
                                    itemUnitList.Add(item);
                                }
                            }
                            if (arr[0] == "eitem" && item.ItemType == Ref_ItemType.PLACEITEM)
                            {
                                if (item.PlaceType == Type_ItemPlaceType.FURNITURETYPE ||
                                    item.PlaceType == Type_ItemPlaceType.SKINTYPE)
                                {
                                    if (item.Eatable == true)
                                        itemUnitList.Add(item);
                                }
                            }
                        }
                        foreach (var itemUnit in itemUnitList)
                        {
                            // Items the user lacks go to 'added' with count val; owned ones go to
                            // 'updated' with the new total, or to 'removed' when the total is not
                            // above zero. Owning 3 with val -5 gives a total of -2, so the id is
                            // removed; owning 3 with val 2 sends an update with count 5.
                            var invens = user.Inventory.GetStackItems(itemUnit.ItemId);
                            if (invens == null || invens.Count <= 0)
                            {
                                UserStackItem stackItem = new UserStackItem();
                                stackItem.itemId = itemUnit.ItemId;
                                // For an item not owned, val is used unchanged as the count,
                                // including zero or negative values.
                                stackItem.count = val;

                                if (cheatUserData.stackItemInventorys.added == null)
                                    cheatUserData.stackItemInventorys.added = new Dictionary<int, UserStackItem>();

                                cheatUserData.stackItemInventorys.added.Add(itemUnit.ItemId, stackItem);
                                continue;
                            }

                            int totalCount = user.Inventory.GetStackItemCount(itemUnit.ItemId) + val;
                            if (totalCount > 0)
                            {
                                UserStackItem stackItem = new UserStackItem();
                                // Copies the first stack of this item, then overwrites its count
                                // with GetStackItemCount plus val.
                                RsNetEntity.FromCD(stackItem, invens[0]);
                                stackItem.count = totalCount;

                                if (cheatUserData.stackItemInventorys.updated == null)
                                    cheatUserData.stackItemInventorys.updated = new Dictionary<int, UserStackItem>();

                                cheatUserData.stackItemInventorys.updated.Add(itemUnit.ItemId, stackItem);
                            }
                            else
                            {
                                if (cheatUserData.stackItemInventorys.removed == null)
                                    cheatUserData.stackItemInventorys.removed = new List<int>();

                                cheatUserData.stackItemInventorys.removed.Add(itemUnit.ItemId);
                            }
                        }
                        return eMakeCheatResult.Success;
                    }
                case "citem":
                    {
                        if (cheatUserData == null)
                            cheatUserData = new Cheat_UpdateAllUserDataReq();

                        // The dressroom change set and its 'added' map are replaced for this
                        // keyword. The null checks inside the loops only come into play for the
                        // 'removed' list.
                        cheatUserData.dressroomItems = new ModifiedInfo<long, UserDressroomItem>();
                        cheatUserData.dressroomItems.added = new Dictionary<long, UserDressroomItem>();

                        List<DBC_ItemData> itemUnitList = new List<DBC_ItemData>();
                        foreach (var item in DBC_ItemData.GetAll())
                        {
                            if (!item.IsShow)
                                continue;

                            if (item.ItemType == Ref_ItemType.CLOTHITEM)
                            {
                                itemUnitList.Add(item);
                            }
                        }
                        foreach (var itemUnit in itemUnitList)
                        {
                            // A positive val adds val new entries for each cloth item; zero or a
                            // negative val removes up to |val| owned copies. '.citem.-2' with one
                            // owned copy of an item removes that copy and stops at the break;
                            // '.citem.0' changes nothing.
                            if (val > 0)
                            {
                                for (int i = 0; i < val; i++)
                                {
                                    UserDressroomItem dressroomItem = new UserDressroomItem();
                                    // Every added entry gets its own key from RsKeyGenerator, and
                                    // that key is also its key in the 'added' map.
                                    dressroomItem.id = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "cheat");
                                    dressroomItem.itemId = itemUnit.ItemId;
                                    dressroomItem.skinColorIdA = itemUnit.SkinColorAId;
                                    dressroomItem.skinColorIdB = itemUnit.SkinColorBId;

                                    if (cheatUserData.dressroomItems == null)
                                        cheatUserData.dressroomItems = new ModifiedInfo<long, UserDressroomItem>();

                                    if (cheatUserData.dressroomItems.added == null)
                                        cheatUserData.dressroomItems.added = new Dictionary<long, UserDressroomItem>();

                                    cheatUserData.dressroomItems.added.Add(dressroomItem.id, dressroomItem);
                                }
                            }
                            else
                            {
                                var invens = user.Inventory.GetUniqItemByItemID(itemUnit.ItemId);
                                for (int i = 0; i < Mathf.Abs(val); ++i)
                                {
                                    if (i >= invens.Count)
                                        break;

                                    if (cheatUserData.dressroomItems == null)
                                        cheatUserData.dressroomItems = new ModifiedInfo<long, UserDressroomItem>();

                                    if (cheatUserData.dressroomItems.removed == null)
                                        cheatUserData.dressroomItems.removed = new List<long>();

                                    // Removal uses the owned entry's unique key, not the item id.
                                    cheatUserData.dressroomItems.removed.Add(invens[i].Item_UniqueKey);
                                }
                            }

                        }

                        return eMakeCheatResult.Success;
                    }
                case "dayofweek":
                    // Recognised, but no request is built for it here, so the caller gets
                    // OnlyClientVer instead of Failed.
                    return eMakeCheatResult.OnlyClientVer;

                case "quest":
                    {
                        // Unlike the other cases, this always replaces the caller's ResetQuestReq
                        // rather than reusing it.
                        cheatResetQuest = new ResetQuestReq();
                        cheatResetQuest.questId = val;
                        return eMakeCheatResult.Success;
                    }

            }
        }
        else if (arr.Length == 3)
        {
            char[] n = new char[] { ',' };

            switch (arr[0])
            {
                case "item":
                    // '.item.101,102.5' splits into ids ['101', '102'] and counts ['5']. Id 101
                    // gets 5, and id 102, having no count of its own, gets the default 1.
                    string[] itemIds = arr[1].Split(n, StringSplitOptions.RemoveEmptyEntries);
                    string[] itemCounts = arr[2].Split(n, StringSplitOptions.RemoveEmptyEntries);

                    if (itemIds.Length < 1)
                        return eMakeCheatResult.Failed;

                    if (cheatUserData == null)
                        cheatUserData = new Cheat_UpdateAllUserDataReq();

                    for (int i = 0; i < itemIds.Length; ++i)
                    {
                        int itemId = 0;
                        // An unparseable id fails the whole command at that point, but entries
                        // already written for earlier ids remain in cheatUserData, which was
                        // created before the loop.
                        if (int.TryParse(itemIds[i], out itemId) == false)
                            return eMakeCheatResult.Failed;

                        int itemCount = 1;
                        if (itemCounts.Length > i)
                            int.TryParse(itemCounts[i], out itemCount);

                        if (itemCount == 0)
                            continue;

                        // Ids that have no item data are skipped without failing the command.
                        var itemUnit = DBC_ItemData.GetData(itemId);
                        if (itemUnit != null)
                        {
                            // Every item type except cloth takes the stack path. Cloth takes the
                            // dressroom path, with the same add and remove rules as '.citem'.
                            if (itemUnit.ItemType != Ref_ItemType.CLOTHITEM)
                            {
                                var invens = user.Inventory.GetStackItems(itemUnit.ItemId);
                                if (invens != null && invens.Count > 0)
                                {
                                    int totalCount = user.Inventory.GetStackItemCount(itemUnit.ItemId) + itemCount;

                                    // The stack change set is created only when first needed and
                                    // then kept across ids, so all ids of one command collect in
                                    // it.
                                    if (cheatUserData.stackItemInventorys == null)
                                        cheatUserData.stackItemInventorys = new ModifiedInfo<int, UserStackItem>();

                                    // Owning 4 with a count of -4 gives a total of 0, so the id
                                    // goes to 'removed'.
                                    if (totalCount > 0)
                                    {
                                        UserStackItem stackItem = new UserStackItem();
                                        RsNetEntity.FromCD(stackItem, invens[0]);
                                        stackItem.count = totalCount;

                                        if (cheatUserData.stackItemInventorys.updated == null)
                                            cheatUserData.stackItemInventorys.updated = new Dictionary<int, UserStackItem>();

                                        cheatUserData.stackItemInventorys.updated.Add(itemId, stackItem);
                                    }
                                    else
                                    {
                                        if (cheatUserData.stackItemInventorys.removed == null)
                                            cheatUserData.stackItemInventorys.removed = new List<int>();

                                        cheatUserData.stackItemInventorys.removed.Add(itemId);
                                    }
                                }
                                else
                                {
                                    UserStackItem stackItem = new UserStackItem();
                                    stackItem.itemId = itemUnit.ItemId;
                                    // For an item not owned, the given count is sent as it is.
                                    stackItem.count = itemCount;

                                    if (cheatUserData.stackItemInventorys == null)
                                        cheatUserData.stackItemInventorys = new ModifiedInfo<int, UserStackItem>();

                                    if (cheatUserData.stackItemInventorys.added == null)
                                        cheatUserData.stackItemInventorys.added = new Dictionary<int, UserStackItem>();

                                    cheatUserData.stackItemInventorys.added.Add(itemId, stackItem);
                                }
                            }
                            else
                            {
                                //옷
                                if (itemCount > 0)
                                {
                                    for (int j = 0; j < itemCount; j++)
                                    {
                                        UserDressroomItem dressroomItem = new UserDressroomItem();
                                        dressroomItem.id = RsKeyGenerator.Instance.NewKey(RsNetwork.Get.UserID, "cheat");
                                        dressroomItem.itemId = itemUnit.ItemId;
                                        dressroomItem.skinColorIdA = itemUnit.SkinColorAId;
                                        dressroomItem.skinColorIdB = itemUnit.SkinColorBId;

                                        if (cheatUserData.dressroomItems == null)
                                            cheatUserData.dressroomItems = new ModifiedInfo<long, UserDressroomItem>();

                                        if (cheatUserData.dressroomItems.added == null)
                                            cheatUserData.dressroomItems.added = new Dictionary<long, UserDressroomItem>();

                                        cheatUserData.dressroomItems.added.Add(dressroomItem.id, dressroomItem);
                                    }
                                }
                                else
                                {
                                    var invens = user.Inventory.GetUniqItemByItemID(itemUnit.ItemId);
                                    // A negative count removes up to |count| owned copies, or
                                    // fewer if fewer are owned.
                                    for (int j = 0; j < Mathf.Abs(itemCount); ++j)
                                    {
                                        if (j >= invens.Count)
                                            break;

                                        if (cheatUserData.dressroomItems == null)
                                            cheatUserData.dressroomItems = new ModifiedInfo<long, UserDressroomItem>();

                                        if (cheatUserData.dressroomItems.removed == null)
                                            cheatUserData.dressroomItems.removed = new List<long>();

                                        cheatUserData.dressroomItems.removed.Add(invens[j].Item_UniqueKey);
                                    }
                                }
                            }
                        }
                    }

                    // Returns Success after the loop even if every id was skipped, in which case
                    // cheatUserData carries no changes.
                    return eMakeCheatResult.Success;

                // Takes a level and an exp amount. The level is clamped and its exp looked up,
                // then the exp amount is added through the exp lookup, and the final level and exp
                // come from that second lookup.
                case "ulvexp":
                    {
                        int lv, exp;
                        if (int.TryParse(arr[1], out lv) == false)
                            return eMakeCheatResult.Failed;

                        if (int.TryParse(arr[2], out exp) == false)
                            return eMakeCheatResult.Failed;

                        if (cheatUserData == null)
                            cheatUserData = new Cheat_UpdateAllUserDataReq();

                        cheatUserData.profile = new UserProfile();
                        cheatUserData.gameData = new UserGameData();
                        RsNetEntity.FromCD(cheatUserData.profile, user.Profile, user.LevelInfo, user.Char);
                        RsNetEntity.FromCD(cheatUserData.gameData, user.Profile, user.LevelInfo, user.Inventory, user.Tutorial);

                        cheatUserData.gameData.level = Mathf.Min(RsNetGameData.Get.MaxUserLevel, Mathf.Max(0, lv));
                        RsNetGameData.Get.GetUserLevelInfoByLevel(lv, ref cheatUserData.gameData.level, ref cheatUserData.gameData.exp);
                        RsNetGameData.Get.GetUserLevelInfoByExp(cheatUserData.gameData.exp, exp, ref cheatUserData.gameData.level, ref cheatUserData.gameData.exp, null);

                        cheatUserData.profile.level = cheatUserData.gameData.level;
                        return eMakeCheatResult.Success;
                    }
            }
        }

        // Reached for unknown keywords and for any piece count other than one to three.
        return eMakeCheatResult.Failed;
    }

    /// <summary>
    /// Returns true only for an exact, case-sensitive match with cheatCommandArray. The switch
    /// prints the matching listing, and the view is refreshed only on a match.
    /// </summary>
    public bool IsShowCheatListCommand(string value)
    {
        bool isCommand = false;
        for (int i = 0; i < cheatCommandArray.Length; ++i)
        {
            if (cheatCommandArray[i] == value)
            {
                isCommand = true;
                break;
            }
        }

        // Every case string also appears in cheatCommandArray, so any text that prints nothing
        // here also returns false.
        switch (value)
        {
            case ".all":
                {
                    ShowAllCheatList();
                    break;
                }
            case ".item":
                {
                    ShowItemCheatList();
                    break;
                }
            case ".level":
                {
                    ShowLevelCheatList();
                    break;
                }
            case ".value":
                {
                    ShowValueCheatList();
                    break;
                }
            case ".log":
                {
                    ShowLogCheatList();
                    break;
                }
        }

        if (isCommand == true)
        {
            UpdateScrollView();
        }

        return isCommand;
    }

    /// <summary>
    /// Must run after AddConsole for new lines to appear. It pushes the list length to the view,
    /// then sets the drag amount to (0, 1) without updating scrollbars.
    /// </summary>
    public void UpdateScrollView()
    {
        if (m_ConsoleUIListView != null)
        {
            m_ConsoleUIListView.RealItemCount = m_ConsoleList.Count;
            m_ConsoleUIListView.SetDragAmount(0, 1, false);
        }
    }

    /// <summary>
    /// Appends help text only; the caller refreshes the view afterwards.
    /// </summary>
    public void ShowItemCheatList()
    {
        AddConsole("아이템 추가");
        AddConsole(".item.id,id.count,count,");
        AddConsole(string.Empty);
        AddConsole("모든 재료 아이템 v만큼 추가");
        AddConsole(".mitem.v");
        AddConsole(string.Empty);
        AddConsole("모든 사용 아이템 v만큼 추가");
        AddConsole(".uitem.v");
        AddConsole(string.Empty);
        AddConsole("모든 생산 아이템 v만큼 추가");
        AddConsole(".pitem.v");
        AddConsole(string.Empty);
        AddConsole("모든 가구 아이템 v만큼 추가");
        AddConsole(".fitem.v");
        AddConsole(string.Empty);
        AddConsole("모든 옷 아이템 v만큼 추가");
        AddConsole(".citem.v");
        AddConsole(string.Empty);
        AddConsole("모든 음식 아이템 v만큼 추가");
        AddConsole(".eitem.v");
        AddConsole("-----------------------------------------");
    }

    public void ShowValueCheatList()
    {
        AddConsole("골드 추가");
        AddConsole(".gold.value");
        AddConsole(string.Empty);
        AddConsole("캐쉬 추가");
        AddConsole(".cash_f.value");
        AddConsole(string.Empty);
        AddConsole("스태미너 추가");
        AddConsole(".ap.value");
        AddConsole(string.Empty);
        AddConsole("하트 추가");
        AddConsole(".heart.value");
        AddConsole(string.Empty);
        AddConsole("인벤토리 슬롯 추가");
        AddConsole(".invenslot.value");

        AddConsole("-----------------------------------------");
    }

    public void ShowLevelCheatList()
    {
        AddConsole("UserLevel을 v로 설정");
        AddConsole(".ulv.v");
        AddConsole(string.Empty);
        AddConsole("UserLevel을 v로 설정 후 MaxExp - e");
        AddConsole(".ulv.v.e");
        AddConsole(string.Empty);
        AddConsole("UserExp를 v만큼 추가");
        AddConsole(".uexp.v");
        AddConsole(string.Empty);
        AddConsole("-----------------------------------------");
    }

    /// <summary>
    /// Printed only through ShowAllCheatList; no entry in cheatCommandArray prints it on its own.
    /// </summary>
    public void ShowShopNpcCheatList()
    {
        AddConsole("잡화점 상품리스트 요일값 v설정");
        AddConsole("-1: 치트값 사용하지 않음");
        AddConsole("0~6: 일월화수목금토");
        AddConsole(".dayofweek.v");
        AddConsole("-----------------------------------------");
    }
    public void ShowLogCheatList()
    {
        AddConsole("로그 상태 초기화");
        AddConsole(".log.init");
        AddConsole("현재 로그 상태값 보기");
        AddConsole(".log.current");
        AddConsole("Base 로그 설정");
        AddConsole(".log.base.v1.v2.v3.....");
        AddConsole("Force 로그 설정");
        AddConsole(".log.force.v1.v2.v3.....");
        AddConsole("현재 로그 상태값을 DebugLogOption.xml 파일에 저장");
        AddConsole(".log.save");
        AddConsole("-----------------------------------------");
    }


    /// <summary>
    /// Prints every listing in a fixed order, in answer to '.all'.
    /// </summary>
    public void ShowAllCheatList()
    {
        ShowItemCheatList();
        ShowLevelCheatList();
        ShowValueCheatList();
        ShowShopNpcCheatList();
        ShowLogCheatList();
    }

    /// <summary>
    /// Only appends; nothing is shown until UpdateScrollView runs.
    /// </summary>
    public void AddConsole(string text)
    {
        m_ConsoleList.Add(text);
    }

    public eCommonResponse Res_CheatCommand_Client(Ref_CmdResult cmdResult, RES_CHEAT_COMMAND res, System.EventArgs args)
    {
        // The sent text is recovered from the input field, so the field must stay unchanged while
        // a request is pending. It is cleared before any result check, so every outcome leaves it
        // empty.
        string sendMsg = m_Input.value;
        m_Input.value = string.Empty;

        // Connection failures set the label, show a message box and return PassThrough. Any other
        // failure returns NextExecute and leaves the label unchanged.
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED ||
            cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            RsUtil.SetLabelText(m_ResultLabel, "치트 메세지를 올바르게 입력 해 주세요.");
            RsString.MsgBoxOk("치트 메세지를 올바르게 입력 해 주세요.");
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        // UpdateByCheat runs first. Only a ZoneOpen response also queues RsTask_SettingZoneState
        // for the current field, with the same response.
        RsGlobalUserMgr.Get.MyData.UpdateByCheat(res);
        if (res.cheatCommand == RES_CHEAT_COMMAND.Command.ZoneOpen)
        {
            RsTask.Get.AddTaskAtNext(new RsTask_SettingZoneState(RsGlobalUserMgr.Get.MyData.Home.CurrentField, res));
        }

        // On success, the label shows the sent text followed by the completion message.
        RsUtil.SetLabelText(m_ResultLabel, sendMsg + " 처리 완료");

        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Response handlers for the Valrinor requests. They only report the result and clear the input.
    /// No local user data is updated in them.
    /// </summary>
    public eCommonResponse Res_CheatCommand_Valrinor_UserData(Ref_CmdResult cmdResult, Cheat_UpdateAllUserDataRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        // Same order as Res_CheatCommand_Client: read the sent text, clear the input, then report
        // only on success.
        string sendMsg = m_Input.value;
        m_Input.value = string.Empty;
        
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsUtil.SetLabelText(m_ResultLabel, sendMsg + " 처리 완료");
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Same as the user-data handler except for the response type.
    /// </summary>
    public eCommonResponse Res_CheatCommand_Valrinor_OpenZone(Ref_CmdResult cmdResult, Cheat_OpenZoneRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        string sendMsg = m_Input.value;
        m_Input.value = string.Empty;

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsUtil.SetLabelText(m_ResultLabel, sendMsg + " 처리 완료");
        return eCommonResponse.PassThrough;
    }

    public eCommonResponse Res_CheatCommand_Valrinor_ResetQuest(Ref_CmdResult cmdResult, ResetQuestRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
    {
        string sendMsg = m_Input.value;
        m_Input.value = string.Empty;

        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsUtil.SetLabelText(m_ResultLabel, sendMsg + " 처리 완료");
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// realIndex is the position in m_ConsoleList and listIndex is the slot that shows it. With 50
    /// lines, a realIndex of 50 empties the slot, while a realIndex of 10 puts m_ConsoleList[10]
    /// into that slot.
    /// </summary>
    public void OnItemConsolelotIndexChanged(RsUIListViewItem item)
    {
        if (m_ConslotSlots == null)
        {
            return;
        }

        if (item.realIndex < 0 || m_ConsoleList.Count <= item.realIndex)
        {
            m_ConslotSlots[item.listIndex].EmptySlot();
            return;
        }

        if (0 <= item.listIndex && item.listIndex < m_ConslotSlots.Length)
        {
            if (m_ConslotSlots[item.listIndex] != null)
            {
                if (item.realIndex < m_ConsoleList.Count)
                {
                    m_ConslotSlots[item.listIndex].SetConsoleSlot(m_ConsoleList[item.realIndex]);
                }
                else
                {
                    m_ConslotSlots[item.listIndex].EmptySlot();
                }
            }
        }
        else
        {
            m_ConslotSlots[item.listIndex].EmptySlot();
        }
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // Hiding the console re-initialises every object shown with the MyChar display type.
        RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
    }

    /// <summary>
    /// Receives the lowercased input. Returns true when the command was handled on the client.
    /// False sends the original text on to the server, including known keywords whose value didn't
    /// parse or whose target was missing.
    /// </summary>
    private bool IsCheckClientTestCommand(string command)
    {


        // Exact matches are checked first, so these five commands never reach the split below.
        if (command == ".login")
        {
            m_Input.value = string.Empty;
            // Only sets the global game status; the command takes no other step itself.
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LogOut;
            return true;
        }

        if (command == ".reconnect")
        {
            m_Input.value = string.Empty;
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.ReConnect;
            return true;
        }

        if (command == ".logout")
        {
            m_Input.value = string.Empty;
            RsPlatformMgr.Get.DoLogout(false);
            return true;
        }

        if (command == ".unregister")
        {
            m_Input.value = string.Empty;
            RsPlatformMgr.Get.DoUnregister();
            return true;
        }

        if (command == ".uidebug")
        {
            m_Input.value = string.Empty;

            // Copies the debug flag of the first UICamera under the common UI root onto
            // UICamera.current and reports that value in the label.
            UICamera cam = RsUIGlobalCommon.Get.gameObject.GetComponentInChildren<UICamera>();
            if (cam != null)
            {
                if (cam.debug == true)
                {
                    UICamera.current.debug = true;
                    RsUtil.SetLabelText(m_ResultLabel, " UICamera debug = true");
                }
                else
                {
                    UICamera.current.debug = false;
                    RsUtil.SetLabelText(m_ResultLabel, " UICamera debug = false");
                }
            }
            else
            {
                RsUtil.SetLabelText(m_ResultLabel, " UICamera is null");
            }

            return true;
        }

        // From here on, commands are split the same way as the server syntax: '.framerate.30'
        // becomes ['framerate', '30'].
        string[] words = command.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 1)
        {
            if (words[0] == "loginbonus") // .loginbonus
            {
                if (null!= RsUIMode.WindowLoginBonusWeekly)
                {
                    RsUIMode.WindowLoginBonusWeekly.ShowLoginBonus(false);
                }
                // After opening the weekly login bonus, the console closes itself.
                CloseWindow(this);
                return true;
            }
        }
        else if (words.Length == 2)
        {
            // The notice text is words[1] of the lowercased command, so it arrives in lowercase
            // and cannot contain a dot. The command counts as handled even when the notice bar is
            // missing.
            if (words[0] == "notice")
            {
                if (!string.IsNullOrEmpty(words[1]))
                {
                    if (null != RsUIGlobalCommon.Get.WindowNoticeBar)
                    {
                        RsUIGlobalCommon.Get.WindowNoticeBar.SetNotice(words[1]);
                    }
                }
                return true;
            }

            if (words[0] == "loginbonus" && words[1] == "nextday") // .loginbonus.nextday
            {
                // Local DB access is switched on only around the read and write of the user
                // record, whose last receive date is set to RsTimeSystem.MinValue. It is switched
                // off again before the login bonus task is queued and the console closes.
                RsGlobalLocalDBMgr.IsLocalDbAvailable = true;

                RsDBUser user = null;
                RsNetFunction.GetUserInfo(RsNetwork.Get.UserID, ref user, true);
                user.LoginBonus.LastReceiveDate = RsTimeSystem.MinValue;
                RsNetFunction.SetUserInfo(RsNetwork.Get.UserID, user, true);

                RsGlobalLocalDBMgr.IsLocalDbAvailable = false;

                RsTask.Get.AddTaskAtNext(new RsTask_LoginBonus());
                CloseWindow(this);
                return true;
            }

            if (words[0] == "framerate" && !string.IsNullOrEmpty(words[1]))
            {
                int val = 0;
                if (int.TryParse(words[1], out val))
                {
                    // Only positive values change the frame rate, but any number that parses
                    // counts as handled. '.framerate.0' is swallowed here and not sent to the
                    // server, while '.framerate.abc' falls through and is sent.
                    if (0 < val)  Application.targetFrameRate = val;
                    return true;
                }
            }

            if (words[0] == "kt")
            {
                int val = 0;
                if (int.TryParse(words[1], System.Globalization.NumberStyles.Integer, null, out val))
                {
                    // The parsed number is cast straight to UIInput.KeyboardType and set on the
                    // input of the profile-edit message window.
                    RsUIMode.WindowProfileEditMessage.m_Input.keyboardType = (UIInput.KeyboardType)val;
                    return true;
                }
            }

            if (words[0] == "crop")
            {
                int val = 0;
                if (int.TryParse(words[1], System.Globalization.NumberStyles.Integer, null, out val))
                {
                    // As with 'kt' and 'resize', a value that does not parse falls through, and
                    // the command is sent to the server.
                    RsUIMode.WindowImageCrop.SetCropType(val);
                    return true;
                }
            }

            if (words[0] == "resize")
            {
                int val = 0;
                if (int.TryParse(words[1], System.Globalization.NumberStyles.Integer, null, out val))
                {
                    RsUIMode.WindowImageCrop.SetResizeType(val);
                    return true;
                }
            }
        }
        else if (words.Length == 3)
        {
            if (words[0] == "find")
            {
                if (words[1] == "itemid" && !string.IsNullOrEmpty(words[2]))
                {
                    List<DBC_ItemData> data = DBC_ItemData.GetAll();
                    // string.Contains compares item names against the lowercased search text, so
                    // only names containing that lowercase fragment are listed.
                    List<DBC_ItemData> list = data.FindAll((DBC_ItemData d) => d.Name.Contains(words[2]));

                    foreach (DBC_ItemData data_item in list)
                    {
                        this.AddConsole(string.Format("{0} = {1}", data_item.Name, data_item.ItemId));
                    }

                    if (list.Count > 0)
                    {
                        RsUtil.SetLabelText(m_ResultLabel, "find.itemid 명령어 성공.");
                    }
                    else
                    {
                        RsUtil.SetLabelText(m_ResultLabel, string.Format("{0} 에 해당하는 아이템이 없습니다.", command));
                    }
                    return true;
                } 
                else
                {
                    RsUtil.SetLabelText(m_ResultLabel, "find 명령어 메세지를 올바르게 입력해주세요.");
                    // Returning false also sends the malformed find command to the server after
                    // the label is set.
                    return false;
                }
            }
        }

        // Any command of two or more pieces reaches this block, including three-piece commands
        // that were not 'find'.
        if (words.Length >= 2)
        {
            if (words[0] == "log")
            {
                if (words[1] == "init")
                {
                    RsDebug.BaseDrawMask = eRsDebug.None;
                    // Init resets the base mask to None and forces only Error and Critical.
                    RsDebug.ForceDrawMask = eRsDebug.Error | eRsDebug.Critical;
                    return true;
                }

                bool isLogSetting = false;
                // Option names are lowercased before comparison with the already lowercased words,
                // so '.log.base.error' matches the Error value.
                eRsDebug[] arrLogOption = System.Enum.GetValues(typeof(eRsDebug)) as eRsDebug[];
                string[] arrLogOptionNames = System.Enum.GetNames(typeof(eRsDebug));

                if (words[1] == "base")
                {
                    eRsDebug base_option = eRsDebug.None;
                    for (int i = 2; i < words.Length; ++i)
                    {
                        eRsDebug find_option = eRsDebug.None;

                        for (int k = 0; k < arrLogOptionNames.Length; ++k)
                        {
                            if (arrLogOptionNames[k].ToLower() == words[i])
                            {
                                find_option = arrLogOption[k];
                                break;
                            }
                        }

                        // A name that maps to None is reported as invalid, just like an unknown
                        // name. The mask is still replaced by whatever valid names were found, so
                        // '.log.base' with no names sets BaseDrawMask to None.
                        if (find_option == eRsDebug.None)
                        {
                            this.AddConsole(string.Format("[ {0} ] 는 잘못된 Log Mask 이름입니다.", words[i]));
                        }
                        else
                        {
                            base_option = base_option | find_option;
                        }
                    }

                    RsDebug.BaseDrawMask = base_option;
                    isLogSetting = true;
                }

                if (words[1] == "force")
                {
                    eRsDebug force_option = eRsDebug.None;
                    for (int p = 2; p < words.Length; ++p)
                    {
                        eRsDebug find_option = eRsDebug.None;

                        for (int q = 0; q < arrLogOptionNames.Length; ++q)
                        {
                            if (arrLogOptionNames[q].ToLower() == words[p])
                            {
                                find_option = arrLogOption[q];
                                break;
                            }
                        }

                        if (find_option == eRsDebug.None)
                        {
                            this.AddConsole(string.Format("[ {0} ] 는 잘못된 Log Mask 이름입니다.", words[p]));
                        }
                        else
                        {
                            force_option = force_option | find_option;
                        }
                    }

                    RsDebug.ForceDrawMask = force_option;
                    isLogSetting = true;
                }

                // After base or force, the current masks are printed as well. A value is listed
                // when (mask & value) == value, that is when all of its bits are set, and each
                // name is followed by ', '.
                if (words[1] == "current" || isLogSetting)
                {
                    string curBase = string.Empty;
                    string curForce = string.Empty;
                    for (int p = 0; p < arrLogOption.Length; ++p)
                    {
                        if ((RsDebug.BaseDrawMask & arrLogOption[p]) == arrLogOption[p]) {
                            curBase += arrLogOption[p].ToString();
                            curBase += ", ";
                        }

                        if ((RsDebug.ForceDrawMask & arrLogOption[p]) == arrLogOption[p])
                        {
                            curForce += arrLogOption[p].ToString();
                            curForce += ", ";
                        }

                    }

                    this.AddConsole(string.Format("BaseDrawMask = {0}", curBase));
                    this.AddConsole(string.Format("ForceDrawMask = {0}", curForce));
                    return true;
                }

                if (words[1] == "save")
                {
                    // Writes both current masks through RsGlobalLocalDBMgr and reports the save in
                    // the console.
                    RsGlobalLocalDBMgr.SaveDebugLogOption(RsDebug.BaseDrawMask, RsDebug.ForceDrawMask);
                    this.AddConsole(string.Format("Save Complete [ DebugLogOption.xml ]"));
                    return true;
                }
            }

            #region cheat_chat

            // The dialog text is words[2] only: later pieces are ignored, and the text is
            // lowercase. If no room character handler exists, the command falls through and
            // returns false, so the text goes to the server.
            if (words[0] == "talk" && words.Length > 2)
            {
                if (words[1] == "normal")
                {
                    if (RsObjectHandler.UniqueRoomCharHandler != null)
                    {
                        RsObjectHandler.UniqueRoomCharHandler.SetDialogText(RsObjectHandler.eDialogKind.Normal, words[2], 3.0f);
                        return true;
                    }
                }
                else if (words[1] == "visitor")
                {
                    if (RsObjectHandler.UniqueRoomCharHandler != null)
                    {
                        RsObjectHandler.UniqueRoomCharHandler.SetDialogText(RsObjectHandler.eDialogKind.Visitor, words[2], 3.0f);
                        return true;
                    }
                }
                else if (words[1] == "idea")
                {
                    if (RsObjectHandler.UniqueRoomCharHandler != null)
                    {
                        RsObjectHandler.UniqueRoomCharHandler.SetDialogText(RsObjectHandler.eDialogKind.Idea, words[2], 3.0f);
                        return true;
                    }
                }
            }

            #endregion
        }

        // Unmatched input returns false, and Input_Cheat then passes it to RequestCheatCommand.
        return false;
    }


    /// <summary>
    /// The setter acts only on a real change. It stores the flag, then starts or stops wandering on
    /// each RandomTestChar handler whose character has an RsSkelAnimWanderInfo; handlers without
    /// one are left as they are.
    /// </summary>
    public static bool RandomCharMoveProcess
    {
        get
        {
            return mRandomCharMoveProcess;
        }
        set
        {
            if (mRandomCharMoveProcess != value)
            {
                mRandomCharMoveProcess = value;

                List<RsObjectHandler> handlers = RsObjectHandler.GetHandlers(RsObjectHandler.eDisplay.RandomTestChar);

                foreach (RsObjectHandler h in handlers)
                {
                    if (h.CharObj != null)
                    {
                        RsSkelAnimWanderInfo wi = h.CharObj.gameObject.GetComponent<RsSkelAnimWanderInfo>();
                        if (wi != null)
                        {
                            if (mRandomCharMoveProcess)
                                wi.StartWandering(true);
                            else
                                wi.StopWandering();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places one random character on a random walkable Floor or RegionFloor tile. When no tile is
    /// found, nothing is created and the count stays the same.
    /// </summary>
    public void MakeRandomTestChar()
    {
        TileCoord tileCoord;
        if (RsFieldTileMgr.Get.GetRandomWalkableTileCoord(eRsWalkableKind.CharObject, false, out tileCoord, 
                                                          eRsFieldAreaKind.Floor, eRsFieldAreaKind.RegionFloor))
        {
            GameObject tempObj = new GameObject();
            // The name TestChar{N} is also used as the handler's title.
            tempObj.name = string.Format("TestChar{0}", RandomTestIndex);

            RsObjectHandler handler = tempObj.AddComponent<RsObjectHandler>();
            handler.SetDisplayType(RsObjectHandler.eDisplay.RandomTestChar);

            CDChar TestChar = CDChar.MakeRandomChar();
            handler.InitCustomObject(TestChar);
            handler.SetTitle(tempObj.name, string.Empty);

            // When the handler produced no character object, the empty GameObject is destroyed and
            // RandomTestIndex is not advanced, so the next attempt reuses the same number.
            if (handler.CharObj != null)
            {
                // The wander component is added at spawn, and its movement follows
                // RandomCharMoveProcess, both here and later through that property's setter.
                RsSkelAnimWanderInfo wi = handler.CharObj.gameObject.AddComponent<RsSkelAnimWanderInfo>();
                wi.MoveKind = RsSkelAnimWanderInfo.eMoveKind.GuestbookUser;

                handler.CharObj.SetPositionByTileCoord(tileCoord, false);
                if (RandomCharMoveProcess)
                    wi.StartWandering(true);

                RsUtil.SetLayerRecursively(tempObj, RsGameLayer.Character);

                // After three successful spawns, the label shows '+3' and the next object is named
                // TestChar3.
                RandomTestIndex++;
                RsUtil.SetLabelText(m_TestCharCountLabel, string.Format("+{0}", RandomTestIndex));
            }
            else
            {
                GameObject.Destroy(tempObj);
            }

        }
    }
}
