/*
 * Holds the bindable values for a zone-unlock screen in one shared instance, reached through Get.
 * InitZoneOpen fills them from one zone table row. It first runs the open-condition check against
 * this object, then copies the zone's name, description and icon. It then compares each required
 * item with the player's inventory, and passes the owned counts to the pay calculation. That
 * calculation sets the gold, heart and cash figures and whether cash can be used to skip the
 * requirements. Call InitZoneOpen again for each zone shown, because it overwrites every field and
 * rebuilds the item list.
 */
using UnityEngine;
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public class CDUIZoneOpen : CDUIOpenConditionRoot
{
    public CDUIZoneOpen() { }

    /// <summary>
    /// Created on the first read of Get and reused after that, so the screen's bindings always see
    /// the same instance.
    /// </summary>
    private static CDUIZoneOpen    m_instance = null;
    public  static CDUIZoneOpen    Get
    {
        get { if (m_instance == null) m_instance = new CDUIZoneOpen(); return m_instance; }
    }

    private readonly Property<int> _privateZone_IDProperty = new Property<int>();
    public Property<int> Zone_IDProperty
    {
        get { return this._privateZone_IDProperty; }
    }

    public int Zone_ID
    {
        get { return this.Zone_IDProperty.GetValue(); }
        set { this.Zone_IDProperty.SetValue(value); }
    }

    private readonly Property<string> _privateZoneNameProperty = new Property<string>();
    public Property<string> ZoneNameProperty
    {
        get { return this._privateZoneNameProperty; }
    }

    public string ZoneName
    {
        get { return this.ZoneNameProperty.GetValue(); }
        set { this.ZoneNameProperty.SetValue(value); }
    }

    private readonly Property<string> _privateZoneDescProperty = new Property<string>();
    public Property<string> ZoneDescProperty
    {
        get { return this._privateZoneDescProperty; }
    }

    public string ZoneDesc
    {
        get { return this.ZoneDescProperty.GetValue(); }
        set { this.ZoneDescProperty.SetValue(value); }
    }

    private readonly Property<Type_AtlasType> _privateZoneIconAtlasProperty = new Property<Type_AtlasType>();
    public Property<Type_AtlasType> ZoneIconAtlasProperty
    {
        get { return this._privateZoneIconAtlasProperty; }
    }

    public Type_AtlasType ZoneIconAtlas
    {
        get { return this.ZoneIconAtlasProperty.GetValue(); }
        set { this.ZoneIconAtlasProperty.SetValue(value); }
    }

    private readonly Property<string> _privateZoneIconNameProperty = new Property<string>();
    public Property<string> ZoneIconNameProperty
    {
        get { return this._privateZoneIconNameProperty; }
    }

    public string ZoneIconName
    {
        get { return this.ZoneIconNameProperty.GetValue(); }
        set { this.ZoneIconNameProperty.SetValue(value); }
    }

    /// <summary>
    /// Holds one slot per required item, with the item id and the required count, in table order.
    /// </summary>
    private readonly Collection<CDItemMaterialSlot> _privateReqItemCollection = new Collection<CDItemMaterialSlot>(false);
    public Collection<CDItemMaterialSlot> ReqItemCollection
    {
        get { return this._privateReqItemCollection; }
    }

    private readonly PropertySafeBool _privateIsReqItemAllOkProperty = new PropertySafeBool();
    public PropertySafeBool IsReqItemAllOkProperty
    {
        get { return this._privateIsReqItemAllOkProperty; }
    }

    public bool IsReqItemAllOk
    {
        get { return this.IsReqItemAllOkProperty.GetValue(); }
        set { this.IsReqItemAllOkProperty.SetValue(value); }
    }

    private readonly PropertySafeInt _privateGoldValueProperty = new PropertySafeInt();
    public PropertySafeInt GoldValueProperty
    {
        get { return this._privateGoldValueProperty; }
    }

    public int GoldValue
    {
        get { return this.GoldValueProperty.GetValue(); }
        set { this.GoldValueProperty.SetValue(value); }
    }

    private readonly PropertySafeInt _privateCashValueProperty = new PropertySafeInt();
    public PropertySafeInt CashValueProperty
    {
        get { return this._privateCashValueProperty; }
    }

    public int CashValue
    {
        get { return this.CashValueProperty.GetValue(); }
        set { this.CashValueProperty.SetValue(value); }
    }

    private readonly PropertySafeInt _privateHeartValueProperty = new PropertySafeInt();
    public PropertySafeInt HeartValueProperty
    {
        get { return this._privateHeartValueProperty; }
    }

    public int HeartValue
    {
        get { return this.HeartValueProperty.GetValue(); }
        set { this.HeartValueProperty.SetValue(value); }
    }

    private readonly PropertySafeInt _privateActionPointValueProperty = new PropertySafeInt();
    public PropertySafeInt ActionPointValueProperty
    {
        get { return this._privateActionPointValueProperty; }
    }

    public int ActionPointValue
    {
        get { return this.ActionPointValueProperty.GetValue(); }
        set { this.ActionPointValueProperty.SetValue(value); }
    }

    private readonly Property<string> _privateResultTitleProperty = new Property<string>();
    public Property<string> ResultTitleProperty
    {
        get { return this._privateResultTitleProperty; }
    }

    public string ResultTitle
    {
        get { return this.ResultTitleProperty.GetValue(); }
        set { this.ResultTitleProperty.SetValue(value); }
    }

    private readonly Property<string> _privateResultDescProperty = new Property<string>();
    public Property<string> ResultDescProperty
    {
        get { return this._privateResultDescProperty; }
    }

    public string ResultDesc
    {
        get { return this.ResultDescProperty.GetValue(); }
        set { this.ResultDescProperty.SetValue(value); }
    }

    private readonly Property<bool> _privateIsBtnShareProperty = new Property<bool>();
    public Property<bool> IsBtnShareProperty
    {
        get { return this._privateIsBtnShareProperty; }
    }

    public bool IsBtnShare
    {
        get { return this.IsBtnShareProperty.GetValue(); }
        set { this.IsBtnShareProperty.SetValue(value); }
    }

    private readonly PropertySafeBool _privateIsPassCashProperty = new PropertySafeBool();
    public PropertySafeBool IsPassCashProperty
    {
        get { return this._privateIsPassCashProperty; }
    }

    public bool IsPassCash
    {
        get { return this.IsPassCashProperty.GetValue(); }
        set { this.IsPassCashProperty.SetValue(value); }
    }

    public void InitZoneOpen(DBC_ZoneList dbcZoneList)
    {
        // Passes this object as the condition root, so the check's results land on this instance
        // before the zone fields below are set.
        ContextUtills.IsCheckOpenCondition(dbcZoneList.OpenDataIdArray, dbcZoneList.OpenValueArray, this);

        Zone_ID = dbcZoneList.ZoneId;
        ZoneName = dbcZoneList.Name;
        ZoneDesc = dbcZoneList.Desc;
        ZoneIconAtlas = dbcZoneList.AtlasType;
        ZoneIconName = dbcZoneList.IconId;


        // Clears the list so that a second call for another zone does not add its items after the
        // previous zone's items.
        ReqItemCollection.Clear();

        // Starts true and stays true when the zone has no required items, so an empty requirement
        // list counts as satisfied.
        bool isReqAllOk = true;
        List<int> valueList = new List<int>();
        // Only ids that have a matching count entry are used. For example, with 3 ids and 2
        // counts, the third id is skipped, and valueList and the collection each get 2 entries.
        for(int i = 0; i < dbcZoneList.ReqItemIdArray.Length; ++i)
        {
            if (i < dbcZoneList.ReqItemValueArray.Length)
            {
                // The owned count is kept in valueList at the same position as its id, so the pay
                // calculation can pair them by index.
                int haveCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(dbcZoneList.ReqItemIdArray[i]);
                valueList.Add(haveCount);

                // One short item is enough to make the whole check false, for example owning 4
                // where 5 are needed.
                if (haveCount < dbcZoneList.ReqItemValueArray[i])
                    isReqAllOk = false;

                // The slot gets the required count from the table, not the owned count; the owned
                // count only goes to valueList.
                ReqItemCollection.Add(new CDItemMaterialSlot(dbcZoneList.ReqItemIdArray[i], dbcZoneList.ReqItemValueArray[i]));
            }
        }
        IsReqItemAllOk = isReqAllOk;

        RsNetZoneOpenPayInfo payInfo;
        // The result of the calculation decides IsPassCash only; the amounts below come from
        // payInfo in either case.
        if (RsNetFunction.CalculateZoneOpenPayInfo(dbcZoneList, valueList.ToArray(), out payInfo))
        {
            IsPassCash = true;
        }
        else
        {
            IsPassCash = false;
        }
        
        // An out argument is always assigned when the call returns, so these reads are valid
        // whether the calculation returned true or false.
        GoldValue = payInfo.GoldValue;
        HeartValue = payInfo.HeartValue;
        CashValue = payInfo.PassCashValue;

        // The title is formatted with the zone's name, and the description takes no arguments.
        ResultTitle = RsString.Get(Ref_GameString.Zone_Open_Success_Title, dbcZoneList.Name);
        ResultDesc = RsString.Get(Ref_GameString.Zone_Open_Success);
    }

}
