/*
 * Describes one zone of a home: unique key, field and zone IDs and open state held in Safe
 * wrappers, wall and floor skins, and a bindable flag for whether its opening conditions are met.
 * SetByDB fills it from either record type and marks it opened, ZoneListData loads its table row
 * lazily, and Clone copies skins into the clone's own skin objects.
 */
using System;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDZone : EZData.Context, ICloneable
    {
        SafeInt64 m_Zone_UniqueKey = new SafeInt64();
        SafeInt m_Field_ID = new SafeInt();
        SafeInt m_Zone_ID = new SafeInt();
        SafeInt m_ZoneState = new SafeInt();

        DBC_ZoneList dbcZoneList;

        public long Zone_UniqueKey { get { return m_Zone_UniqueKey.Get(); } set { m_Zone_UniqueKey.Set(value); } }
        public int Field_ID { get { return m_Field_ID.Get(); } set { m_Field_ID.Set(value); } }
        public int Zone_ID { get { return m_Zone_ID.Get(); } set { m_Zone_ID.Set(value); } }
        /// <summary>
        /// Stored as an int and cast back to eRsZoneState on read.
        /// </summary>
        public eRsZoneState ZoneState { get { return (eRsZoneState)m_ZoneState.Get(); } set { m_ZoneState.Set((int)value); } }

        CDSkinItem m_Skin_Wall = new CDSkinItem();
        public CDSkinItem Skin_Wall { get { return m_Skin_Wall; } set { m_Skin_Wall = value; } }

        CDSkinItem m_Skin_Floor = new CDSkinItem();
        public CDSkinItem Skin_Floor { get { return m_Skin_Floor; } set { m_Skin_Floor = value; } }

        readonly EZData.Property<bool> _privateIsAllConditionOkProperty = new EZData.Property<bool>();

        public EZData.Property<bool> IsAllConditionOkProperty { get { return _privateIsAllConditionOkProperty; } }
        public bool IsAllConditionOk { get { return IsAllConditionOkProperty.GetValue(); } set { IsAllConditionOkProperty.SetValue(value); } } // 구역 개방 조건을 모두 만족하는지 여부

        /// <summary>
        /// Reloads when nothing is cached or Zone_ID changed to a positive value. With zone 5
        /// cached, Zone_ID 7 reloads; Zone_ID 0 keeps the zone 5 row.
        /// </summary>
        public DBC_ZoneList ZoneListData { get { if (dbcZoneList == null || (dbcZoneList.ZoneId != Zone_ID && Zone_ID > 0)) { dbcZoneList = DBC_ZoneList.GetData(Zone_ID, true); } return dbcZoneList; } }

        public virtual object Clone()
        {
            var temp = new CDZone();

            // Sets the clone's new skin objects aside, restores them after the bulk copy, then
            // copies the skin values in, so the clone keeps its own CDSkinItem instances.
            var PreSkin_Floor = temp.m_Skin_Floor;
            var PreSkin_Wall  = temp.m_Skin_Wall;

            RsNetFunction.CopyTo(temp, this);

            temp.m_Skin_Floor = PreSkin_Floor;
            temp.m_Skin_Wall  = PreSkin_Wall;
            RsNetFunction.CopyTo(temp.m_Skin_Floor, m_Skin_Floor);
            RsNetFunction.CopyTo(temp.m_Skin_Wall, m_Skin_Wall);

            return temp;
        }

        public void SetByDB(RsDBZone dbZone)
        {
            RsNetFunction.CopyTo(this, dbZone);
            ZoneState = eRsZoneState.Opened;
        }

        /// <summary>
        /// Sets only zone and skin item IDs; unique key and field ID keep their previous values.
        /// </summary>
        public void SetByDB(UserZone zoneVO)
        {
            Zone_ID = zoneVO.zoneId;
            Skin_Wall.Item_ID = zoneVO.wallSkinItemId;
            Skin_Floor.Item_ID = zoneVO.floorSkinItemId;

            ZoneState = eRsZoneState.Opened;
        }

        //-------------------------------------------------------------------------------------------------------------
        // ContextData 내부 helper
        //-------------------------------------------------------------------------------------------------------------
        public void LateUpdateZoneOpenCondition()
        {
            DBC_ZoneList zoneData = DBC_ZoneList.GetData(Zone_ID, true);

            if (zoneData != null)
            {
                // No UI root is passed, so only the overall result is computed; a missing row
                // counts as not met.
                IsAllConditionOk = ContextUtills.IsCheckOpenCondition(zoneData.OpenDataIdArray, zoneData.OpenValueArray, null);
            }
            else
            {
                IsAllConditionOk = false;
            }
        }
    }
}
