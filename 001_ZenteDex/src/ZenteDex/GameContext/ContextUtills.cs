/*
 * Two kinds of helpers for context data. One builds and caches, per Context type, a name-to-type
 * map of its bindable members found by reflection. The others test opening and purchase conditions
 * from table rows against the global user data in RsGlobalUserMgr; when a CDUIOpenConditionRoot is
 * given, they rebuild its item collection with one row per checked condition and set its overall
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EZData;
using ZenteDex.GameData;
using UnityEngine;

namespace ZenteDex.GameContext
{
    public static class ContextUtills
    {
        /// <summary>
        /// Keyed by type; entries are never removed here, and only Context types are stored.
        /// </summary>
        private static Dictionary<Type, ContextClassInfo> TypeToContextInfo = new Dictionary<Type, ContextClassInfo>();

        /// <summary>
        /// Non-Context types return null and are not cached; others are built once by
        /// MakeContextInfo and then served from the cache.
        /// </summary>
        public static ContextClassInfo GetContextInfo(Type type)
        {
            if (typeof(Context).IsAssignableFrom(type) == false)
                return null;

            ContextClassInfo info = null;

            if (TypeToContextInfo.TryGetValue(type, out info) == false)
            {
                info = MakeContextInfo(type);
                TypeToContextInfo.Add(type, info);
            }

            return info;
        }

        static ContextClassInfo MakeContextInfo(Type type)
        {
            ContextClassInfo info = new ContextClassInfo(type);

            // GetProperties and GetFields without binding flags return public members only, static
            // ones included, so private backing fields are skipped.
            var propertys = type.GetProperties();

            foreach (var member in propertys)
            {
                if (typeof(Context).IsAssignableFrom(member.PropertyType))
                {
                    GetContextInfo(member.GetType());
                    info.AddMember(member.Name, member.PropertyType);
                }

                // Registered under the name with "Property" removed, so IsFriendProperty becomes
                // IsFriend; Replace removes every occurrence, not only the suffix. Clashing names
                // are logged by AddMember and the first kept.
                if (typeof(Property).IsAssignableFrom(member.PropertyType) && member.Name.EndsWith("Property"))
                {
                    info.AddMember(member.Name.Replace("Property", string.Empty), member.PropertyType);
                }
            }

            var fields = type.GetFields();

            foreach (var member in fields)
            {
                if (typeof(Context).IsAssignableFrom(member.FieldType))
                {
                    GetContextInfo(member.GetType());
                    info.AddMember(member.Name, member.FieldType);
                }

                if (typeof(Property).IsAssignableFrom(member.FieldType) && member.Name.EndsWith("Property"))
                {
                    info.AddMember(member.Name.Replace("Property", string.Empty), member.FieldType);
                }
            }

            return info;
        }

        // Open Condition - DBC_OpenData 체크
        public static bool IsCheckOpenCondition(int[] openDataIDs, int[] openValues, CDUIOpenConditionRoot openCondition = null)
        {
            bool bOpenConditionOk = true; // OK 여부 - 모든것이 OK여야 OK
            if(openCondition != null)
                openCondition.OpenConditionItemCollection.Clear();

            int value = 0;

            for (int i = 0; i < openDataIDs.Length; ++i)
            {
                if (i >= openValues.Length)
                    break;

                bool bThisConditionOk = true; // 이 조건이  OK인가요? - 조건 세부체크
                value = openValues[i];

                // A missing DBC_OpenData row leaves this condition passing, and its UI row gets an
                // empty description.
                DBC_OpenData openData = DBC_OpenData.GetData(openDataIDs[i], true);
                if (openData != null)
                {
                    switch (openData.OpenType)
                    {
                    case Ref_OpenType.USERLEVEL:   // 레벨 n 이상
                        // Value 5 with user level 4 fails; level 5 or above passes.
                        if (RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel < value)
                        {
                            bThisConditionOk = false;
                        }
                        break;
                    case Ref_OpenType.HAVEROOM:    // n 개 이상의 방 개방 보유
                            if (RsGlobalUserMgr.Get.MyData.Home.FieldCount < value)
                        {
                            bThisConditionOk = false;
                        }
                        break;
                    // WORLDLEVEL, WORLDLEVELALL, QUESTCLEAR and any unlisted type always fail.
                    case Ref_OpenType.WORLDLEVEL:  // 세계레벨 n 이상
                        bThisConditionOk = false;
                        break;
                    case Ref_OpenType.WORLDLEVELALL:   // 모든 세계레벨 n 이상
                        bThisConditionOk = false;
                        break;
                    case Ref_OpenType.HAVEITEM:    // 아이템 n 개
                        if (RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(openData.ItemId, false, false) < value)
                        {
                            bThisConditionOk = false;
                        }
                        break;
                    case Ref_OpenType.HAVEITEMGRADE:   // 아이템 등급 n 이상 물체
                        if(!RsGlobalUserMgr.Get.MyData.Home.IsCheckPlacementObject(openData.ItemGroupId, value))
                        {
						    bThisConditionOk = false;
                        }
                        break;
                    case Ref_OpenType.ZONEOPEN:   // 구역 n 개방
                        if (!RsGlobalUserMgr.Get.MyData.Home.IsCheckZoneOpen(openData.ZoneId))
                        {
                            bThisConditionOk = false;
                        }
                        break;
                    case Ref_OpenType.QUESTCLEAR: // 퀘스트 n 클리어
                        bThisConditionOk = false;
                        break;
                    case Ref_OpenType.TOTALDECO:  // 나의 데코포인트
                        if (RsGlobalUserMgr.Get.MyData.Profile.PlusDecoPoint < value)
                        {
                            bThisConditionOk = false;
                        }
                        break;
                    default:
                        bThisConditionOk = false;
                        break;
                    }
                }

                if (!bThisConditionOk) bOpenConditionOk = false;

                if (openCondition != null)
                    openCondition.OpenConditionItemCollection.Add(new CDUIOpenConditionItem(bThisConditionOk, openData != null ? string.Format(openData.Desc, value) : string.Empty, openData, value));
            }

            if (openCondition != null)
                openCondition.IsOpenConditionOk = bOpenConditionOk;
            return bOpenConditionOk;
        }
        // 구매 조건 체크
        //	CurrentCount : 오늘 구매횟수
        //	AddCount : 추가해서 구매할 갯수
        //	LimitCount : 하루에 구매할 수 잇는 최대 갯수
        //	DecoPoint : 감소되는 데코포인트, 0이 아니면 조건 항목에 표시
        //	BuyMethodType : 0인 경우에만 나의 데코포인트 확인
        public static bool IsCheckBuyCondition(int CurrentCount, int AddCount, int LimitCount, int DecoPoint, Type_BuyMethodType BuyMethodType, CDUIOpenConditionRoot openCondition)
        {
            bool bOpenConditionOk = true; // OK 여부 - 모든것이 OK여야 OK

            if (openCondition != null)
                openCondition.OpenConditionItemCollection.Clear();

            //	Limit Count 여부 체크
            bool bLimitCount = (CurrentCount + AddCount <= LimitCount) ? true : false;

            if (openCondition != null)
                openCondition.OpenConditionItemCollection.Add(new CDUIOpenConditionItem(bLimitCount, RsString.Get(Ref_GameString.Shop_Limit_Count, CurrentCount, LimitCount), null, 0));

            // Deco points are checked only when BuyMethodType is 0, and their row is listed only
            // for non-zero DecoPoint, shown as an absolute value.
            bool bDecoPointGood = ((int)BuyMethodType != 0 || RsGlobalUserMgr.Get.MyData.Profile.IsRangeDecoPoint(DecoPoint));
            if (openCondition != null && DecoPoint != 0)
                openCondition.OpenConditionItemCollection.Add(new CDUIOpenConditionItem(bDecoPointGood, RsString.Get(Ref_GameString.Shop_Limit_Deco, Math.Abs(DecoPoint)), null, 0));

            bOpenConditionOk = ((bLimitCount) && bDecoPointGood);

            if(openCondition != null)
                openCondition.IsOpenConditionOk = bOpenConditionOk;
            return bOpenConditionOk;
        }

    }

    /// <summary>
    /// Name-to-type map of one Context type's members, filled by MakeContextInfo.
    /// </summary>
    public class ContextClassInfo
    {
        Type myType;
        Dictionary<string, Type> MemberDic = new Dictionary<string, Type>();

        public ContextClassInfo(Type type)
        {
            myType = type;
        }

        public void AddMember(string name, Type type)
        {
            // A duplicate name is logged and the first type kept.
            if (MemberDic.ContainsKey(name) == false)
            {
                MemberDic.Add(name, type);
            }
            else
            {
                Debug.LogError(string.Format("ContextClassInfo.AddMember Failed!!!  Type = {0} Member Name = {1}", myType, name));
            }
        }

        public string[] MemberNames
        {
            get
            {
                // Builds a new array per call. Dictionary enumerates Keys and Values in the same
                // order, so index i matches MemberTypes[i] while nothing is added between calls.
                return MemberDic.Keys.ToArray();
            }
        }

        public Type[] MemberTypes
        {
            get
            {
                return MemberDic.Values.ToArray();
            }
        }

        public Type MyType
        {
            get { return myType; }
        }
    }
}
