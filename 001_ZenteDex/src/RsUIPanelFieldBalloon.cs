/*
 * Manages screen-space balloon icons that float over points in the field, keeping one record per
 * balloon in a two-level map from balloon kind to a long key such as an object's client key, a
 * zone ID or a handler instance ID. AddBalloon creates or refreshes a record, and
 * UpdateBalloonTransform borrows a pooled widget for it on first use and places it in panel space.
 * LateUpdate moves the panel and repositions every record each frame while the game is playing.
 * RemoveBalloon returns widgets to the pool under the kind's integer ID and drops records, while
 * CloseBalloon plays a disable tween first when a disable callback is registered, and that
 * callback finishes the removal. The Setting* methods refresh one kind at a time by marking every
 * record with SetRemoveFlagAll, re-adding the ones that still apply (AddBalloon clears the mark),
 * and then sweeping the rest with DoRemoveByFlag.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using System.Collections.Generic;
using System.Collections;
using ZenteDex.Network;
using ZenteDex;
using PathologicalGames;

/// <summary>
/// Awake fetches UIPanel with GetComponent, and LateUpdate reads its cachedTransform for the
/// panel's z, so the attribute makes sure the component is present whenever this behaviour is
/// added.
/// </summary>
[RequireComponent(typeof(UIPanel))]
[RequireComponent(typeof(SpawnPool))]
public class RsUIPanelFieldBalloon : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Get returns null before the panel wakes and after
    /// it is destroyed. When two panels exist, the one that woke last is the one registered.
    /// </summary>
    private static RsUIPanelFieldBalloon m_instance;

    public static RsUIPanelFieldBalloon Get
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// Cached in Awake. Only its transform's z is used, and LateUpdate keeps that z fixed while it
    /// moves the panel in x and y.
    /// </summary>
    private UIPanel MyPanel;
    /// <summary>
    /// Every widget is borrowed with UseItem and returned with UnUseItem, with (int)kind as the
    /// group argument. Borrow and return therefore have to use the same kind and the same component
    /// type for a given widget.
    /// </summary>
    private RsUIPool BalloonPool = new RsUIPool();

    /// <summary>
    /// Template for ZONEOPEN widgets. SpawnBalloon skips that kind when this is unassigned, so no
    /// ZONEOPEN widget appears.
    /// </summary>
    public RsUIFieldBalloon Button_OpenZone;

    /// <summary>
    /// Template for UPGRADEPROGRESS widgets. SpawnBalloon calls SetUpgradeProgressInfo on the
    /// spawned component with the record's key.
    /// </summary>
    public RsUIFieldBalloon UI_UpgradeProgress;
    /// <summary>
    /// Fallback template for every kind that has no case of its own in SpawnBalloon, for example
    /// FARMINGRESULT, FRIENDFOOD, CLEANFOOD, MARKETSALE and MARKETSOLD.
    /// </summary>
    public RsUIFieldBalloon Button_DefaultBalloonIcon;
    public RsUIFieldBalloon Dialog;
    public RsUIFieldBalloon FriendVisitHeartBalloon;
    public RsUIFieldBalloon ShortCutBalloon;
    /// <summary>
    /// Template shared by UI_LINK and CRAFTING. Both kinds spawn and return widgets as
    /// RsUIUILinkBalloon, and AddCraftingBalloon depends on that cast succeeding.
    /// </summary>
    public RsUIFieldBalloon UILink_Balloon;
    
    /// <summary>
    /// Maps kind to an inner map from unique key to record. Inner maps are created lazily by
    /// AddBalloon, and RemoveBalloon(kind) drops one whole. The same key may appear under several
    /// kinds at once, for example CRAFTING and UPGRADEPROGRESS for one object's client key, and
    /// each of those balloons is separate.
    /// </summary>
    private Dictionary<Ref_BalloonIconType, Dictionary<long, RsUIFieldBalloonInfo>> KindDic = new Dictionary<Ref_BalloonIconType, Dictionary<long, RsUIFieldBalloonInfo>>();

    private void Awake()
    {
        m_instance = this;

        MyPanel = gameObject.GetComponent<UIPanel>();

        // The pool's in-use and unused attach nodes are the child transforms found or made under
        // the names "UseNode" and "UnUseNode". They must be set up before anything calls UseItem.
        BalloonPool.UseAttachNode = RsUtil.FindChildOrMake( this.transform, "UseNode", true);
        BalloonPool.UnUseAttachNode = RsUtil.FindChildOrMake( this.transform, "UnUseNode", true);
        // The node that holds returned widgets is placed at the pool's shared UnUsedItemWorldPos.
        BalloonPool.UnUseAttachNode.transform.position = RsUIPool.UnUsedItemWorldPos;
    }

    private void Start()
    {
    }

    public void OnDestroy()
    {
        // The check makes a second panel being destroyed leave the live panel's registration
        // alone.
        if (m_instance == this)
        {
            m_instance = null;
        }
    }
    
    /// <summary>
    /// Works as get-or-create. Calling it again with the same kind and key updates the existing
    /// record in place and keeps its widget, which is what lets the mark-and-sweep refreshes keep
    /// balloons that still apply. The new callbacks and effect flag are stored on the record, but
    /// they reach a widget's Init only when a widget is spawned, so an already spawned widget keeps
    /// the callbacks it was first given. The returned record exists after the call even when no
    /// widget could be spawned.
    /// </summary>
    public RsUIFieldBalloonInfo AddBalloon(Ref_BalloonIconType kind, long uniqueKey, int srcLayer, Vector3 worldPos, RsUITweenAnimPlayer.eTweenSelfState tweenSelfState, RsUIFieldBalloon._OnClick onClick = null, RsUIFieldBalloon._OnTweenEnableComplete onTweenEnabled = null, RsUIFieldBalloon._OnTweenDisableComplete onTweenDisabled = null, bool effectOn = false)
    {
        Dictionary<long, RsUIFieldBalloonInfo> dic = null;
        if (KindDic.TryGetValue(kind, out dic) == false)
        {
            dic = new Dictionary<long, RsUIFieldBalloonInfo>();
            KindDic[kind] = dic;
        }

        RsUIFieldBalloonInfo balloonInfo = null;
        if (dic.TryGetValue(uniqueKey, out balloonInfo) == false)
        {
            balloonInfo = new RsUIFieldBalloonInfo();
            balloonInfo.Kind = kind;
            balloonInfo.UniqueKey = uniqueKey;
            dic[uniqueKey] = balloonInfo;
        }

        balloonInfo.SrcLayer = srcLayer;
        balloonInfo.SrcWorldPos = worldPos;
        balloonInfo.OnClick = onClick;
        balloonInfo.OnTweenEnabled = onTweenEnabled;
        balloonInfo.OnTweenDisabled = onTweenDisabled;
        // Clears the mark set by SetRemoveFlagAll, so the record survives the next DoRemoveByFlag
        // for its kind.
        balloonInfo.IsRemoveFlag = false;
        balloonInfo.IsEffectOn = effectOn;
        // Spawns the widget on the first call and positions it on later calls. The record is
        // stored in KindDic before this line, so LateUpdate keeps trying to spawn for it if a
        // template is missing.
        UpdateBalloonTransform(balloonInfo);

        // None and Max mean no self tween is started. Callers pass Enable for an appear animation
        // and Loop for an idle animation.
        if(tweenSelfState != RsUITweenAnimPlayer.eTweenSelfState.None && tweenSelfState != RsUITweenAnimPlayer.eTweenSelfState.Max)
        {
            balloonInfo.Balloon.SetTweenSelfAnimation(tweenSelfState);
        }

        return balloonInfo;
    }

    /// <summary>
    /// Converts the record's stored world position into UI space through RsCamera, then into this
    /// panel's local space. The panel itself moves every frame, so the local point has to be
    /// recomputed against the current transform. When no widget exists yet, one is spawned at the
    /// point with z flattened to 0, and the next lines then assign the full local point.
    /// </summary>
    private void UpdateBalloonTransform(RsUIFieldBalloonInfo balloonInfo)
    {
        Vector3 uiPos = RsCamera.FieldPos_To_UIPos(balloonInfo.SrcWorldPos);

        // For example, when the world point maps to UI point (3, 2, 0) and the panel sits at (1,
        // 1, 0) with no rotation or scale, the local position is (2, 1, 0).
        Vector3 localPosInPanel = transform.worldToLocalMatrix.MultiplyPoint(uiPos);

        if(balloonInfo.Balloon == null)
        {
            balloonInfo.Balloon = SpawnBalloon( balloonInfo.Kind, balloonInfo.UniqueKey, new Vector3(localPosInPanel.x, localPosInPanel.y, 0), balloonInfo.OnClick, balloonInfo.OnTweenEnabled, balloonInfo.OnTweenDisabled, balloonInfo.IsEffectOn);
        }

        if( balloonInfo.Balloon != null)
        {
            balloonInfo.Balloon.transform.localPosition = localPosInPanel;
        }
    }

    /// <summary>
    /// Looks the record up first. An unknown kind or key gives a null record, and the call returns
    /// false.
    /// </summary>
    public bool CloseBalloon(Ref_BalloonIconType kind, long uniqueKey)
    {
        return CloseBalloon(GetBalloonInfo(kind, uniqueKey));
    }

    /// <summary>
    /// Returns false for a null record or a record without a widget, and such a record is left in
    /// place. When a disable callback exists, only the Disable tween is started and true is
    /// returned, and the record stays in KindDic until the callback removes it. Without a callback
    /// the removal happens at once.
    /// </summary>
    public bool CloseBalloon(RsUIFieldBalloonInfo balloonInfo)
    {
        if (balloonInfo != null && balloonInfo.Balloon != null)
        {
            if(balloonInfo.OnTweenDisabled != null)
            {
                balloonInfo.Balloon.SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable);
                return true;
            }
            else
            {
                return RemoveBalloon(balloonInfo.Kind, balloonInfo.UniqueKey);
            }
        }

        return false;
    }

    /// <summary>
    /// Works like CloseBalloon for every record of one kind. Records with a disable callback start
    /// their Disable tween and are removed later by the callback, and the rest are removed at once.
    /// </summary>
    public void CloseBalloonAll(Ref_BalloonIconType kind)
    {
        // Keys are collected first and removed after the loop, because RemoveBalloon deletes
        // entries from the same dictionary, and changing a Dictionary while enumerating it makes
        // the enumerator throw.
        List<long> removeKeys = new List<long>();

        Dictionary<long, RsUIFieldBalloonInfo> dic = null;
        if (KindDic.TryGetValue(kind, out dic))
        {
            IDictionaryEnumerator e = (IDictionaryEnumerator)dic.GetEnumerator();
            while (e.MoveNext())
            {
                RsUIFieldBalloonInfo balloonInfo = e.Value as RsUIFieldBalloonInfo;
                if (balloonInfo != null)
                {
                    if (balloonInfo.OnTweenDisabled != null)
                    {
                        balloonInfo.Balloon.SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState.Disable);
                    }
                    else
                    {
                        removeKeys.Add(balloonInfo.UniqueKey);
                    }
                }
            }
        }

        foreach (long key in removeKeys)
        {
            RemoveBalloon(kind, key);
        }
    }

    /// <summary>
    /// Returns the widget to the pool with the component type that SpawnBalloon used for the kind,
    /// clears the record's widget reference, and deletes the record. It returns true whenever the
    /// record existed, even if it had no widget, and false when the kind or key is unknown. This is
    /// the immediate path, and no disable tween runs.
    /// </summary>
    protected bool RemoveBalloon(Ref_BalloonIconType kind, long uniqueKey)
    {
        Dictionary<long, RsUIFieldBalloonInfo> dic = null;
        if (KindDic.TryGetValue(kind, out dic))
        {
            RsUIFieldBalloonInfo balloonInfo = null;
            if (dic.TryGetValue(uniqueKey, out balloonInfo))
            {
                if (balloonInfo != null && balloonInfo.Balloon != null)
                {
                    // Each branch's generic type has to match the component SpawnBalloon borrowed
                    // for that kind. For example, CRAFTING is returned as RsUIUILinkBalloon
                    // because it was spawned from the UILink_Balloon template.
                    if (kind == Ref_BalloonIconType.UPGRADEPROGRESS)
                    {
                        BalloonPool.UnUseItem<RsUIUpgradeProgressFieldBalloon>(balloonInfo.Balloon as RsUIUpgradeProgressFieldBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.ZONEOPEN)
                    {
                        BalloonPool.UnUseItem<RsUIZoneOpenFieldBalloon>(balloonInfo.Balloon as RsUIZoneOpenFieldBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.DIALOG)
                    {
                        BalloonPool.UnUseItem<RsUIDialogFieldBalloon>(balloonInfo.Balloon as RsUIDialogFieldBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.FRIENDHEART)
                    {
                        BalloonPool.UnUseItem<RsUIFriendVisitHeartBalloon>(balloonInfo.Balloon as RsUIFriendVisitHeartBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.SHORTCUT)
                    {
                        BalloonPool.UnUseItem<RsUIShortCutBalloon>(balloonInfo.Balloon as RsUIShortCutBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.UI_LINK)
                    {
                        BalloonPool.UnUseItem<RsUIUILinkBalloon>(balloonInfo.Balloon as RsUIUILinkBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.CRAFTING)
                    {
                        BalloonPool.UnUseItem<RsUIUILinkBalloon>(balloonInfo.Balloon as RsUIUILinkBalloon, (int)kind);
                    }
                    else
                    {
                        BalloonPool.UnUseItem<RsUIFieldBalloon>(balloonInfo.Balloon, (int)kind);
                    }
                    // Cleared before the record is dropped, so any caller still holding this
                    // record sees that it no longer owns a widget.
                    balloonInfo.Balloon = null;
                }

                dic.Remove(uniqueKey);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Removes every record of a kind and then drops the whole inner map, so the next AddBalloon
    /// for the kind starts a fresh one. It returns true when the kind had a map, even an empty one.
    /// This branch list has no DIALOG case, so dialog widgets are returned through the final
    /// RsUIFieldBalloon branch.
    /// </summary>
    public bool RemoveBalloon(Ref_BalloonIconType kind)
    {
        Dictionary<long, RsUIFieldBalloonInfo> dic = null;
        if (KindDic.TryGetValue(kind, out dic))
        {
            // The loop only changes a field on each record and never adds or removes entries, so
            // the enumerator stays usable until the map is removed after it.
            IDictionaryEnumerator e = (IDictionaryEnumerator)dic.GetEnumerator();
            while(e.MoveNext())
            {
                RsUIFieldBalloonInfo balloonInfo = e.Value as RsUIFieldBalloonInfo;
                if (balloonInfo != null && balloonInfo.Balloon != null)
                {
                    if (kind == Ref_BalloonIconType.UPGRADEPROGRESS)
                    {
                        BalloonPool.UnUseItem<RsUIUpgradeProgressFieldBalloon>(balloonInfo.Balloon as RsUIUpgradeProgressFieldBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.ZONEOPEN)
                    {
                        BalloonPool.UnUseItem<RsUIZoneOpenFieldBalloon>(balloonInfo.Balloon as RsUIZoneOpenFieldBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.FRIENDHEART)
                    {
                        BalloonPool.UnUseItem<RsUIFriendVisitHeartBalloon>(balloonInfo.Balloon as RsUIFriendVisitHeartBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.SHORTCUT)
                    {
                        BalloonPool.UnUseItem<RsUIShortCutBalloon>(balloonInfo.Balloon as RsUIShortCutBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.UI_LINK)
                    {
                        BalloonPool.UnUseItem<RsUIUILinkBalloon>(balloonInfo.Balloon as RsUIUILinkBalloon, (int)kind);
                    }
                    else if (kind == Ref_BalloonIconType.CRAFTING)
                    {
                        BalloonPool.UnUseItem<RsUIUILinkBalloon>(balloonInfo.Balloon as RsUIUILinkBalloon, (int)kind);
                    }
                    else
                    {
                        BalloonPool.UnUseItem<RsUIFieldBalloon>(balloonInfo.Balloon, (int)kind);
                    }
                    balloonInfo.Balloon = null;
                }
            }
            // The outer map is not being enumerated here, so removing the kind's entry is fine.
            KindDic.Remove(kind);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null for an unknown kind or key, and also for a known record whose widget could not
    /// be spawned or has already been returned to the pool.
    /// </summary>
    public RsUIFieldBalloon GetBallon(Ref_BalloonIconType kind, long uniqueKey)
    {
        Dictionary<long, RsUIFieldBalloonInfo> dic = null;
        if (KindDic.TryGetValue(kind, out dic))
        {
            RsUIFieldBalloonInfo balloonInfo = null;
            if (dic.TryGetValue(uniqueKey, out balloonInfo))
            {
                return balloonInfo.Balloon;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the record itself, which lets callers read its state or pass it to CloseBalloon.
    /// </summary>
    public RsUIFieldBalloonInfo GetBalloonInfo(Ref_BalloonIconType kind, long uniqueKey)
    {
        Dictionary<long, RsUIFieldBalloonInfo> dic = null;
        if (KindDic.TryGetValue(kind, out dic))
        {
            RsUIFieldBalloonInfo balloonInfo = null;
            if (dic.TryGetValue(uniqueKey, out balloonInfo))
            {
                return balloonInfo;
            }
        }

        return null;
    }
    
    /// <summary>
    /// The mark step of a refresh. Every record of the kind is flagged, the refresh calls
    /// AddBalloon for the entries that still apply (which clears their flags), and DoRemoveByFlag
    /// removes whatever is still flagged.
    /// </summary>
    public void SetRemoveFlagAll(Ref_BalloonIconType kind)
    {
        Dictionary<long, RsUIFieldBalloonInfo> dic = null;
        if (KindDic.TryGetValue(kind, out dic))
        {
            IDictionaryEnumerator e = (IDictionaryEnumerator)dic.GetEnumerator();
            while (e.MoveNext())
            {
                RsUIFieldBalloonInfo balloonInfo = e.Value as RsUIFieldBalloonInfo;
                if (balloonInfo != null)
                {
                    balloonInfo.IsRemoveFlag = true;
                }
            }
        }
    }

    /// <summary>
    /// The sweep step. For example, if ZONEOPEN holds keys 3, 5 and 7, all three are flagged, and
    /// the refresh re-adds only 5, then keys 3 and 7 are removed here. Removal is immediate and
    /// plays no disable tween.
    /// </summary>
    public void DoRemoveByFlag(Ref_BalloonIconType kind)
    {
        List<long> removeKeys = new List<long>();

        Dictionary<long, RsUIFieldBalloonInfo> dic = null;
        if (KindDic.TryGetValue(kind, out dic))
        {
            IDictionaryEnumerator e = (IDictionaryEnumerator)dic.GetEnumerator();
            while (e.MoveNext())
            {
                RsUIFieldBalloonInfo balloonInfo = e.Value as RsUIFieldBalloonInfo;
                if (balloonInfo != null)
                {
                    if (balloonInfo.IsRemoveFlag == true)
                    {
                        // Reads the key from the enumerator rather than the record, so a record
                        // slot holding null can be collected too.
                        removeKeys.Add((long)e.Key);
                    }
                }
                else
                {
                    removeKeys.Add((long)e.Key);
                }
            }
        }

        foreach (long key in removeKeys)
        {
            RemoveBalloon(kind, key);
        }
    }

    /// <summary>
    /// Balloon 생성
    /// </summary>
    private RsUIFieldBalloon SpawnBalloon(Ref_BalloonIconType kind, long uniqueKey, Vector3 localPos, RsUIFieldBalloon._OnClick onClick = null, RsUIFieldBalloon._OnTweenEnableComplete onTweenEnabled = null, RsUIFieldBalloon._OnTweenDisableComplete onTweenDisabled = null, bool effectOn = false)
    {
        // Picks a template for the kind, borrows a widget from the pool under (int)kind, then runs
        // Init with the callbacks and sets the local position. It returns null when the template
        // is unassigned or the pool yields nothing, and AddBalloon then keeps a record without a
        // widget.
        RsUIFieldBalloon balloon = null;

        switch (kind)
        {
            case Ref_BalloonIconType.ZONEOPEN:
                if (Button_OpenZone != null)
                {
                    RsUIZoneOpenFieldBalloon zoneOpenBalloon = BalloonPool.UseItem<RsUIZoneOpenFieldBalloon>(Button_OpenZone.gameObject, Vector3.zero, (int)kind);
                    if (zoneOpenBalloon != null)
                    {
                        // For ZONEOPEN the key is the zone ID from SettingZoneOpenBalloon, and it
                        // is handed to the widget as well as to Init.
                        zoneOpenBalloon.SetUniqueKey(uniqueKey);
                        balloon = zoneOpenBalloon;
                    }
                }
                break;

            case Ref_BalloonIconType.UPGRADEPROGRESS:
                {
                    RsUIUpgradeProgressFieldBalloon upgradeProgressBalloon = BalloonPool.UseItem<RsUIUpgradeProgressFieldBalloon>(UI_UpgradeProgress.gameObject, Vector3.zero, (int)kind);
                    if (upgradeProgressBalloon != null)
                    {
                        // For UPGRADEPROGRESS the key is the field object's client key, and the
                        // widget uses it to set up its progress display.
                        upgradeProgressBalloon.SetUpgradeProgressInfo(uniqueKey);
                        balloon = upgradeProgressBalloon;
                    }
                }
                break;

            case Ref_BalloonIconType.DIALOG:
                if (Dialog != null)
                {
                    balloon = BalloonPool.UseItem<RsUIDialogFieldBalloon>(Dialog.gameObject, Vector3.zero, (int)kind);
                }
                break;

            case Ref_BalloonIconType.FRIENDHEART:
                if (FriendVisitHeartBalloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIFriendVisitHeartBalloon>(FriendVisitHeartBalloon.gameObject, Vector3.zero, (int)kind);
                }
                break;

            case Ref_BalloonIconType.SHORTCUT:
                if (ShortCutBalloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIShortCutBalloon>(ShortCutBalloon.gameObject, Vector3.zero, (int)kind);
                }
                break;

            case Ref_BalloonIconType.UI_LINK:
                if (UILink_Balloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIUILinkBalloon>(UILink_Balloon.gameObject, Vector3.zero, (int)kind);
                }
                break;
            // CRAFTING spawns from the UI_LINK template, so both kinds share one widget type but
            // use separate pool groups because the kind IDs differ.
            case Ref_BalloonIconType.CRAFTING:
                if (UILink_Balloon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIUILinkBalloon>(UILink_Balloon.gameObject, Vector3.zero, (int)kind);
                }
                break;
            // Any kind without its own case, for example FARMINGRESULT, FRIENDFOOD, CLEANFOOD,
            // MARKETSALE or MARKETSOLD, uses the default icon template.
            default:
                if (Button_DefaultBalloonIcon != null)
                {
                    balloon = BalloonPool.UseItem<RsUIFieldBalloon>(Button_DefaultBalloonIcon.gameObject, Vector3.zero, (int)kind);
                }
                break;
        }

        if (balloon != null)
        {
            balloon.Init(kind, uniqueKey, onClick, onTweenEnabled, onTweenDisabled, effectOn);
            balloon.gameObject.transform.localPosition = localPos;

            return balloon;
        }

        return null;
    }

    /// <summary>
    /// Balloon 제거
    /// </summary>
    private bool DespawnBalloon(ZenteDex.GameData.Ref_BalloonIconType kind, long uniqueKey)
    {
        Dictionary<long, RsUIFieldBalloonInfo> dic = null;
        if (KindDic.TryGetValue(kind, out dic))
        {
            RsUIFieldBalloonInfo balloonInfo = null;
            if (dic.TryGetValue(uniqueKey, out balloonInfo))
            {
                if (balloonInfo != null && balloonInfo.Balloon != null)
                {
                    BalloonPool.UnUseItem<RsUIFieldBalloon>(balloonInfo.Balloon, (int)kind);
                    balloonInfo.Balloon = null;
                }

                return true;
            }
        }

        return false;
    }

    #region UI_Link
    /// <summary>
    /// UI를 호출할 수 있는 오브젝트들 검색
    /// </summary>
    public void SettingUILinkBalloon(bool IsEditMode)
    {
        this.SetRemoveFlagAll(Ref_BalloonIconType.UI_LINK);

        if (IsEditMode == false)
        {
            // The field comes from the user's home data, not from a parameter.
            CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
            if (currentField != null)
            {
                foreach (KeyValuePair<long, CDFieldObject> data in currentField.FieldObjectDic)
                {
                    if (data.Value != null)
                    {
                        RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(data.Value.FieldObject_ClientKey);
                        if (placementObject != null)
                        {
                            AddUILinkBalloon(placementObject, false);
                        }
                    }
                }
            }
        }

        this.DoRemoveByFlag(Ref_BalloonIconType.UI_LINK);
    }

    /// <summary>
    /// UI_Upgrade 아이콘 표시
    /// </summary>
    public void SettingUpgradeObjectBalloon(bool IsEditMode)
    {
        this.SetRemoveFlagAll(Ref_BalloonIconType.CRAFTING);

        if (IsEditMode == false)
        {
            CDField currentField = RsGlobalUserMgr.Get.MyData.Home.CurrentField;
            if (currentField != null)
            {
                foreach (KeyValuePair<long, CDFieldObject> data in currentField.FieldObjectDic)
                {
                    if (data.Value != null)
                    {
                        CheckUpgradeBalloon(data.Value);
                    }
                }
            }
        }

        this.DoRemoveByFlag(Ref_BalloonIconType.CRAFTING);
    }

    /// <summary>
    /// Does nothing when the field object has no placed object. Otherwise AddCraftingBalloon
    /// decides whether a balloon appears and which state it shows.
    /// </summary>
    public void CheckUpgradeBalloon(ZenteDex.GameContext.CDFieldObject fieldObject)
    {
        RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
        if (placementObject != null)
        {
            AddCraftingBalloon(placementObject, false);
        }
    }

    /// <summary>
    /// Adds a balloon only when the item's UiLinkType has a table row with a non-empty icon name.
    /// Otherwise it returns null, and an earlier record for the object stays flagged and is swept
    /// by SettingUILinkBalloon. The icon, the placement's UIBalloonInfo and the Normal state are
    /// applied only when the widget is an RsUIUILinkBalloon, but the record is returned either way.
    /// </summary>
    public RsUIFieldBalloonInfo AddUILinkBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (placementObject != null && placementObject.contextData != null && placementObject.contextData.ItemData != null)
        {
            Ref_UiLinkType UiLinkType = (Ref_UiLinkType)placementObject.contextData.ItemData.UiLinkType;
            DBC_UiLinkType uibalooninfo = DBC_UiLinkType.GetData((int)UiLinkType);
            if (uibalooninfo != null && !string.IsNullOrEmpty(uibalooninfo.BalloonIconName))
            {
                // The key is the object's client key, and the balloon sits at the placement's
                // BalloonPosition. A showAction of true plays the Enable tween, and false plays
                // the Loop tween.
                RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.UI_LINK, placementObject.contextData.FieldObject_ClientKey, RsGameLayer.Field, placementObject.BalloonPosition, showAction == true ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Loop, OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);
                if (balloonInfo != null)
                {
                    RsUIUILinkBalloon uilinkballoon = balloonInfo.Balloon as RsUIUILinkBalloon;
                    if (uilinkballoon != null)
                    {
                        if (balloonInfo != null && balloonInfo.Balloon != null)
                        {
                            balloonInfo.Balloon.SetIconImage(uibalooninfo.BalloonIconName);
                        }
                        placementObject.UIBalloonInfo = balloonInfo;
                        uilinkballoon.SetState(eRsUISubState.Balloon_Crafting_Normal);
                    }

                    return balloonInfo;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the first action controller of type Play_Crafting whose CraftingType has a
    /// DBC_CraftType row. Ref_CraftType.Max marks "none found", and with no match or an empty icon
    /// name no balloon is added and null is returned. The widget's state then follows the object's
    /// upgrade state.
    /// </summary>
    public RsUIFieldBalloonInfo AddCraftingBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (placementObject != null && placementObject.contextData != null)
        {
            Ref_CraftType CraftType = Ref_CraftType.Max;
            string balloonIconName = string.Empty;

            for (int i = 0; i < placementObject.ActionCtrls.Length; i++)
            {
                RsFieldActionCtrl actionCtrl = placementObject.ActionCtrls[i];
                if (actionCtrl != null && actionCtrl.ActionType == RsFieldActionCtrl.eActionType.Play_Crafting)
                {
                    DBC_CraftType data = ZenteDex.GameData.DBC_CraftType.GetData((int)actionCtrl.CraftingType);
                    if (data != null)
                    {
                        CraftType = actionCtrl.CraftingType;
                        balloonIconName = data.BalloonIconName;
                        break;
                    }                    
                }
            }

            CDFieldObject fieldObject = placementObject.contextData;
            if (fieldObject != null)
            {
                DBC_ItemData ItemData = placementObject.contextData.ItemData;
                // Both the type and the icon name must be found before a balloon is added. They
                // are set together in the loop, so either both are set or neither is.
                if (CraftType != Ref_CraftType.Max && !string.IsNullOrEmpty(balloonIconName))
                {
                    RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.CRAFTING, placementObject.contextData.FieldObject_ClientKey, RsGameLayer.Field, placementObject.BalloonPosition, showAction == true ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Loop, OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);
                    if (balloonInfo != null)
                    {
                        RsUIUILinkBalloon upgradeballoon = balloonInfo.Balloon as RsUIUILinkBalloon;
                        if (upgradeballoon != null)
                        {
                            if (balloonInfo != null && balloonInfo.Balloon != null)
                            {
                                balloonInfo.Balloon.SetIconImage(balloonIconName);
                            }
                            placementObject.UIBalloonInfo = balloonInfo;
                            // Mapping for upgradeable items: UpgradeReady shows Upgrade,
                            // UpgradeProgress shows Progress, UpgradeFinish shows Complete, and
                            // any other state shows Normal. Items that cannot be upgraded always
                            // show Normal.
                            if (ItemData.Upgradeable == true)
                            {
                                if (fieldObject.UpgradeState == eFieldObjectState.UpgradeReady)
                                {
                                    upgradeballoon.SetState(eRsUISubState.Balloon_Crafting_Upgrade);
                                }
                                else if (fieldObject.UpgradeState == eFieldObjectState.UpgradeProgress)
                                {
                                    upgradeballoon.SetState(eRsUISubState.Balloon_Crafting_Progress);
                                }
                                else if (fieldObject.UpgradeState == eFieldObjectState.UpgradeFinish)
                                {
                                    upgradeballoon.SetState(eRsUISubState.Balloon_Crafting_Complete);                                
                                }
                                else
                                {
                                    upgradeballoon.SetState(eRsUISubState.Balloon_Crafting_Normal);
                                }
                            }
                            else
                            {
                                upgradeballoon.SetState(eRsUISubState.Balloon_Crafting_Normal);
                            }
                        }

                        return balloonInfo;
                    }
                }
            }
            else
            {
                RsDebug.LogError("RsUIPanelFieldBalloon.AddCraftingBalloon [ contextData is null. ]");
            }
        }

        return null;
    }
    #endregion // UI_Link
    #region UpgradeProgress
    /// <summary>
    /// Removes every UPGRADEPROGRESS record, then adds one for this object unless IsRemoveOnly is
    /// set or this object already had one. Calling it twice for the same object therefore adds and
    /// then removes. For example, if key 10 already has a balloon, a call for 10 removes it and
    /// adds nothing. When a balloon is added, the object's CRAFTING balloon is removed first, so
    /// only the progress balloon shows.
    /// </summary>
    public void SettingUpgradeProgressBalloon(CDFieldObject fieldObject, bool IsRemoveOnly = false, bool IsForceAdd = false)
    {
        bool isExistUpgradeProgressBalloon = false;

        Dictionary<long, RsUIFieldBalloonInfo> Dic = null;
        List<long> keyList = new List<long>();
        if (KindDic.TryGetValue(Ref_BalloonIconType.UPGRADEPROGRESS, out Dic) == true)
        {
            foreach (KeyValuePair<long, RsUIFieldBalloonInfo> data in Dic)
            {
                if (data.Key == fieldObject.FieldObject_ClientKey)
                {
                    if(IsForceAdd == true)
                    {
                        // With IsForceAdd and an existing balloon for this object, the method
                        // returns before removing anything, so every current progress balloon is
                        // kept.
                        return;
                    }
                    isExistUpgradeProgressBalloon = true;
                }
                
                keyList.Add(data.Key);
            }
        }

        // Removal runs after the loop because RemoveBalloon changes the dictionary being
        // enumerated.
        foreach(long removeKey in keyList)
        {
            RemoveBalloon(Ref_BalloonIconType.UPGRADEPROGRESS, removeKey);
        }

        if (IsRemoveOnly == false && isExistUpgradeProgressBalloon == false)
        {
            RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
            if (placementObject != null)
            {
                RemoveBalloon(Ref_BalloonIconType.CRAFTING, fieldObject.FieldObject_ClientKey);
                AddBalloon(Ref_BalloonIconType.UPGRADEPROGRESS, fieldObject.FieldObject_ClientKey, RsGameLayer.Field, placementObject.BalloonPosition, RsUITweenAnimPlayer.eTweenSelfState.Enable);
            }
        }
    }

    /// <summary>
    /// Swaps the progress balloon back to a crafting balloon with the Enable tween.
    /// AddCraftingBalloon then reads the object's current UpgradeState, so that state should
    /// already be updated when this is called.
    /// </summary>
    public void ChangeUpgradeProgressToFinish(CDFieldObject fieldObject)
    {
        RemoveBalloon(Ref_BalloonIconType.UPGRADEPROGRESS, fieldObject.FieldObject_ClientKey);

        RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
        if (placementObject != null)
        {
            AddCraftingBalloon(placementObject, true);
        }
    }
    #endregion // UpgradeProgress
    #region Default Custom
    /// <summary>
    /// Shared helper for kinds drawn with the default template, such as the market and food
    /// balloons. Nothing happens in edit mode or when the placement has no contextData. The icon
    /// comes from the DBC_BalloonIconType row for (int)kind when its MediumIcon is non-empty.
    /// </summary>
    public void AddDefaultBalloon(Ref_BalloonIconType kind, RsPlacementObject placementObject, bool showAction = false)
    {
        if (ObjectManager.instance.isEditMode == true)
            return;

        if (placementObject.contextData == null)
        {
            RsDebug.LogError("RsUIPanelFieldBalloon.AddDefaultBalloon [ contextData is null ]");
            return;
        }
		
        RsUIFieldBalloonInfo balloonInfo = null;

        balloonInfo = AddBalloon(kind, placementObject.contextData.FieldObject_ClientKey, RsGameLayer.Field, placementObject.BalloonPosition, showAction == true ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Loop, OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);

        if (balloonInfo != null && balloonInfo.Balloon != null && kind != Ref_BalloonIconType.Max)
        {
            DBC_BalloonIconType icon = DBC_BalloonIconType.GetData((int)kind);
            if (icon != null && !string.IsNullOrEmpty(icon.MediumIcon))
            {
                balloonInfo.Balloon.SetIconImage(icon.MediumIcon);
            }
        }
        // UIBalloonInfo holds a single record, so it points at whichever Add* method last ran for
        // this object, even when the object has balloons of several kinds.
        placementObject.UIBalloonInfo = balloonInfo;
    }
    #endregion //Default Custom
    #region ZoneOpen
    /// <summary>
    /// Adds a ZONEOPEN balloon keyed by Zone_ID for each zone whose state is Closed, at the
    /// position of the matching zone GameObject. A zone missing from tileMgr.FieldZones is logged
    /// and placed at the world origin. A null tileMgr or edit mode removes every ZONEOPEN balloon.
    /// </summary>
    public void SettingZoneOpenBalloon(RsFieldTileMgr tileMgr, CDField cdField, bool IsEditMode = false)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.ZONEOPEN);

        if (tileMgr != null && IsEditMode == false)
        {
            Dictionary<int, RsFieldZone> dicZone = tileMgr.FieldZones;

            if (cdField != null)
            {
                List<CDZone> zoneList = cdField.ZoneList;
                foreach (CDZone data in zoneList)
                {
                    if (data != null && data.ZoneState == eRsZoneState.Closed)
                    {
                        Vector3 WorldPos = Vector3.zero;
                        RsFieldZone FieldZone = null;
                        if (dicZone.TryGetValue(data.Zone_ID, out FieldZone) == true)
                        {
                            WorldPos = FieldZone.gameObject.transform.position;
                        }
                        else
                        {
                            RsDebug.LogError(eRsDebug.Field, "RsUIPanelFieldBalloon.SettingZoneOpenBalloon [ RsFieldZone find failed !!! Field_ID = {0}, Zone_ID={1}", cdField.Field_ID, data.Zone_ID);
                        }

                        // Clicks go to OnClick_OpenZone rather than the default handler, and the
                        // disable callback is still the default removal.
                        AddBalloon(Ref_BalloonIconType.ZONEOPEN, data.Zone_ID, RsGameLayer.Field, WorldPos, RsUITweenAnimPlayer.eTweenSelfState.Loop, OnClick_OpenZone, null, OnTweenDisable_DefaultBalloonIcon);
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.ZONEOPEN);
    }
    #endregion // ZoneOpen
    #region Farming
    /// <summary>
    /// Refreshes FARMINGRESULT balloons for every field object whose placement has a
    /// CurrentLockZoneID of zero or less. Objects with no placement are logged and get no balloon.
    /// The depth pass runs after the sweep, so it sees the final set of balloons.
    /// </summary>
    public void SettingFarmingBalloon(CDField cdField, bool IsEditMode)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.FARMINGRESULT);

        if (cdField != null && IsEditMode == false)
        {
            IDictionaryEnumerator e = (IDictionaryEnumerator)cdField.FieldObjectDic.GetEnumerator();
            while (e.MoveNext())
            {
                CDFieldObject fieldObject = e.Value as CDFieldObject;
                if (fieldObject != null)
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                    if (placementObject != null)
                    {
                        if (placementObject.CurrentLockZoneID <= 0)
                        {
                            AddFarmingBalloon(placementObject, false);
                        }
                    }
                    else
                    {
                        RsDebug.LogError(eRsDebug.FieldObject, "RsUIPanelFieldBalloon.SettingFarmingBalloon [ PlacementObject is null. ItemID = {0}, FieldObjectName = {1}", fieldObject.Item_ID, fieldObject.ItemData.Name);
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.FARMINGRESULT);
        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingFarmingBalloon");
    }

    /// <summary>
    /// Adds a balloon only when the farm's icon name is non-empty, its status is complete and the
    /// item's BalloonShow flag is set. Otherwise nothing is added, and an earlier record for the
    /// object stays flagged for the caller's sweep.
    /// </summary>
    public void AddFarmingBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (ObjectManager.instance.isEditMode == true)
            return;

        if (placementObject != null && placementObject.contextData != null && placementObject.contextData.CurrentFarm != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;

            string iconName = fieldObject.CurrentFarm.FarmIconName;
            if (string.IsNullOrEmpty(iconName) == false && fieldObject.CurrentFarm.StatusIsComplete && fieldObject.ItemData.BalloonShow)
            {
                RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.FARMINGRESULT, fieldObject.FieldObject_ClientKey, RsGameLayer.Field, placementObject.BalloonPosition, showAction == true ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Loop, OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);
                if (balloonInfo != null && balloonInfo.Balloon != null)
                {
                    balloonInfo.Balloon.SetIconImage(iconName);
                }

                placementObject.UIBalloonInfo = balloonInfo;
            }
        }
    }
    #endregion // Farming
    #region Friend
    /// <summary>
    /// Marks and sweeps three kinds together. When visiting a friend's field, each eligible object
    /// gets a heart balloon, or a food balloon when no heart is possible. On the player's own
    /// field, CLEANFOOD is offered instead. When visiting someone who is not a friend, every
    /// balloon of these three kinds is removed.
    /// </summary>
    public void SettingFriendVisitBalloon(CDField cdField, bool IsVisitMode)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.FRIENDHEART);
        SetRemoveFlagAll(Ref_BalloonIconType.FRIENDFOOD);
        SetRemoveFlagAll(Ref_BalloonIconType.CLEANFOOD);

        if (cdField != null)
        {
            if (IsVisitMode == true)
            {
                if (CDVisitInfo.Get.IsFriend == true)
                {
                    IDictionaryEnumerator e = (IDictionaryEnumerator)cdField.FieldObjectDic.GetEnumerator();
                    while (e.MoveNext())
                    {
                        CDFieldObject fieldObject = e.Value as CDFieldObject;
                        if (fieldObject != null)
                        {
                            RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                            if (placementObject != null && placementObject.CurrentLockZoneID <= 0)
                            {
                                // The food balloon is tried only when AddHeartBalloon returns
                                // false, so this path gives an object at most one of the two.
                                if (AddHeartBalloon(placementObject, false) == false)
                                {
                                    AddFoodBalloon(placementObject, false);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                IDictionaryEnumerator e = (IDictionaryEnumerator)cdField.FieldObjectDic.GetEnumerator();
                while (e.MoveNext())
                {
                    CDFieldObject fieldObject = e.Value as CDFieldObject;
                    if (fieldObject != null)
                    {
                        RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                        if(placementObject != null && placementObject.CurrentLockZoneID <= 0)
                        {
                            AddCleanFoodBalloon(placementObject, false);
                        }
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.FRIENDHEART);
        DoRemoveByFlag(Ref_BalloonIconType.FRIENDFOOD);
        DoRemoveByFlag(Ref_BalloonIconType.CLEANFOOD);
        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingFriendVisitBalloon");
    }

    /// <summary>
    /// Stops at the first placement whose first child RsFieldActionCtrl begins UI mode "Market",
    /// and gives only that object a market balloon. AddMarketBalloon marks and sweeps the same two
    /// kinds itself, and the outer mark and sweep also cover the case where no market object is
    /// found.
    /// </summary>
    public void SettingMarketBalloon(CDField cdField, bool IsVisitMode)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.MARKETSALE);
        SetRemoveFlagAll(Ref_BalloonIconType.MARKETSOLD);
        
        if (cdField != null)
        {
            IDictionaryEnumerator e = (IDictionaryEnumerator)cdField.FieldObjectDic.GetEnumerator();
            while (e.MoveNext())
            {
                CDFieldObject fieldObject = e.Value as CDFieldObject;
                if (fieldObject != null)
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(fieldObject.FieldObject_ClientKey);
                    if (placementObject != null)
                    {
                        RsFieldActionCtrl actionCtrl = placementObject.GetComponentInChildren<RsFieldActionCtrl>();
                        // GetComponentInChildren returns only the first matching controller, so a
                        // market controller that is not the first one found is missed.
                        if (actionCtrl != null && actionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode && actionCtrl.UIMode == eRsUIMode.Market.ToString())
                        {
                            AddMarketBalloon(placementObject, false, IsVisitMode);
                            break;
                        }
                    }
                    else
                    {
                        RsDebug.LogError(string.Format("SettingMarketBalloon RsPlacementObject is NotFound ItemID:{0}, ItemName{1},", fieldObject.Item_ID, fieldObject.ItemData.Name));
                    }
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.MARKETSALE);
        DoRemoveByFlag(Ref_BalloonIconType.MARKETSOLD);
        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingFriendVisitBalloon");
    }

    /// <summary>
    /// The checks run in order: the daily heart cap, edit mode, the farm data's IsHeartBalloon
    /// flag, whether the visit allows this object, and a farm status of Complete, Produce1 or
    /// Produce2. It returns true only when a balloon was added. For example, with TodayHeartCount 5
    /// and a cap of 5 it returns false at once, and SettingFriendVisitBalloon then tries a food
    /// balloon.
    /// </summary>
    public bool AddHeartBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (RsGlobalUserMgr.Get.MyData.Profile.TodayHeartCount >= RsServerConstants.Get.DAILY_HEART_BALLOON_MAX_TOTAL)
            return false;

        if (ObjectManager.instance.isEditMode == true)
            return false;

        if (placementObject != null && placementObject.contextData != null && placementObject.contextData.CurrentFarm != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;

            if (fieldObject.CurrentFarm.FarmData == null || !fieldObject.CurrentFarm.FarmData.IsHeartBalloon)
                return false;

            // 방문자가 받을 수 있는 오브젝트인지
            if (CDVisitInfo.Get.IsAcquireObject(fieldObject.FieldObject_UniqueKey) == false)
                return false;

            if (fieldObject.CurrentFarm.StatusIsComplete == true ||
                fieldObject.CurrentFarm.StatusIsProduce1 == true ||
                fieldObject.CurrentFarm.StatusIsProduce2 == true)
            {
                RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.FRIENDHEART, fieldObject.FieldObject_ClientKey, RsGameLayer.Field, placementObject.BalloonPosition, showAction == true ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Loop, OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);

                placementObject.UIBalloonInfo = balloonInfo;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Marks both market kinds, adds at most one balloon, and sweeps, so any market balloon on
    /// another object is removed. MARKETSALE shows when visiting a friend who has a sale, and
    /// MARKETSOLD shows on the player's own market when something has already sold. The showAction
    /// argument is not passed on, so both balloons use the Loop tween.
    /// </summary>
    public void AddMarketBalloon(RsPlacementObject placementObject, bool showAction = false, bool IsVisitFriend = false)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.MARKETSALE);
        SetRemoveFlagAll(Ref_BalloonIconType.MARKETSOLD);
        
        if (placementObject != null)
        {
            if (IsVisitFriend)
            {
                if (RsGlobalUserMgr.Get.FriendData.IsExistSale == true)
                {
                    AddDefaultBalloon(Ref_BalloonIconType.MARKETSALE, placementObject, false);
                }
            }
            else
            {
                if (CDMarket.Get.IsExistAlreadySellSale)
                {
                    AddDefaultBalloon(Ref_BalloonIconType.MARKETSOLD, placementObject, false);
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.MARKETSALE);
        DoRemoveByFlag(Ref_BalloonIconType.MARKETSOLD);
        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingMarketBalloon");
    }

    /// <summary>
    /// It requires the daily food cap not yet reached, no edit mode, an eatable item with a
    /// positive EatableCnt, a positive RemainCount, and the visit allowing this object to be eaten.
    /// AddDefaultBalloon repeats only checks already passed here, so a return of true means the
    /// balloon was added.
    /// </summary>
    public bool AddFoodBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (RsGlobalUserMgr.Get.MyData.Profile.TodayFoodCount >= RsServerConstants.Get.DAILY_FOOD_BALLOON_MAX_TOTAL)
            return false;

        if (ObjectManager.instance.isEditMode == true)
            return false;

        if (placementObject != null && placementObject.contextData != null)
        {
            // 방문자가 받을 수 있는 오브젝트인지
            CDFieldObject fieldObject = placementObject.contextData;
            DBC_ItemData fieldObjectItemData = fieldObject.ItemData;
            if (fieldObjectItemData == null || !fieldObjectItemData.Eatable || fieldObjectItemData.EatableCnt <= 0 || fieldObject.RemainCount <= 0)
                return false;

            if (CDVisitInfo.Get.IsCanEatFoodObject(fieldObject.FieldObject_UniqueKey) == false)
                return false;

            AddDefaultBalloon(Ref_BalloonIconType.FRIENDFOOD, placementObject, showAction);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Offers cleaning only when RemainCount is exactly zero for an eatable item, so a negative
    /// count shows no balloon.
    /// </summary>
    public bool AddCleanFoodBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (ObjectManager.instance.isEditMode == true)
            return false;

        if (placementObject != null && placementObject.contextData != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;
            DBC_ItemData fieldObjectItemData = fieldObject.ItemData;
            if (fieldObjectItemData == null || !fieldObjectItemData.Eatable || fieldObjectItemData.EatableCnt <= 0)
                return false;

            if (fieldObject.RemainCount == 0)
            {
                AddDefaultBalloon(Ref_BalloonIconType.CLEANFOOD, placementObject, showAction);
                return true;
            }
        }

        return false;
    }

    #endregion //Friend

    #region ShortCutBallon

    /// <summary>
    /// The candidate objects come from the caller rather than the current field. Objects whose
    /// placement has a positive CurrentLockZoneID are skipped, and their earlier shortcut balloons
    /// are swept.
    /// </summary>
    public void SettingShortCutBalloon(List<CDFieldObject> FieldObjects)
    {
        SetRemoveFlagAll(Ref_BalloonIconType.SHORTCUT);

        foreach (CDFieldObject data in FieldObjects)
        {
            if (data != null)
            {
                RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(data.FieldObject_ClientKey);
                if (placementObject != null && placementObject.CurrentLockZoneID <= 0)
                {
                    AddShortCutBalloon(placementObject, false);
                }
            }
        }

        DoRemoveByFlag(Ref_BalloonIconType.SHORTCUT);
        RsFieldDepthChecker.SettingBalloonDepth("RsUIPanelFieldBalloon.SettingShortCutBalloon");
    }

    /// <summary>
    /// Adds or refreshes the object's shortcut balloon in place, so the refresh's flag is cleared
    /// and the widget is kept. Nothing happens in edit mode or without contextData.
    /// </summary>
    public void AddShortCutBalloon(RsPlacementObject placementObject, bool showAction)
    {
        if (ObjectManager.instance.isEditMode == true)
            return;

        if (placementObject != null && placementObject.contextData != null)
        {
            CDFieldObject fieldObject = placementObject.contextData;

            //Add와 Remove로 갱신하던 기존방식에서 탭시에 Flagging 방식으로 처리하도록 수정
            RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.SHORTCUT, fieldObject.FieldObject_ClientKey, RsGameLayer.Field, placementObject.BalloonPosition, showAction == true ? RsUITweenAnimPlayer.eTweenSelfState.Enable : RsUITweenAnimPlayer.eTweenSelfState.Loop, OnClick_DefaultBalloonIcon, null, OnTweenDisable_DefaultBalloonIcon);

            placementObject.UIBalloonInfo = balloonInfo;
        }
    }

    #endregion

    #region OnClicked Remove

    /// <summary>
    /// Immediate removal with no disable tween. The placement and its contextData have to be
    /// non-null.
    /// </summary>
    public void RemoveFarmingBalloon(RsPlacementObject placementObject)
    {
        this.RemoveBalloon(Ref_BalloonIconType.FARMINGRESULT, placementObject.contextData.FieldObject_ClientKey);
    }

    #endregion

    #region OnClicked callback
    /// <summary>
    /// For ZONEOPEN the key is the zone ID, which SettingZoneOpenBalloon built from an int, so
    /// casting it back to int keeps its value.
    /// </summary>
    public void OnClick_OpenZone(Ref_BalloonIconType kind, long uniqueKey)
    {
        if (kind == Ref_BalloonIconType.ZONEOPEN)
        {
            RsUIMode.WindowZoneOpenReady.ShowZoneOpenReady((int)uniqueKey);
        }
    }

    /// <summary>
    /// Passed to DoActionStart as the completion callback for an UPGRADEREADY click.
    /// </summary>
    public void OpenItemUpgradeUI(CDFieldObject fieldObject)
    {
        RsUIMode.WindowItemUpgrade.OpenItemUpgradeUI(fieldObject);
    }

    /// <summary>
    /// The key is read as a field object's client key for every object-based kind. Clicks are
    /// ignored in edit mode, and kinds without a case, such as DIALOG, do nothing.
    /// </summary>
    public void OnClick_DefaultBalloonIcon(Ref_BalloonIconType kind, long uniqueKey)
    {
        if (ObjectManager.instance.isEditMode == true)
            return;

        switch (kind)
        {
            case Ref_BalloonIconType.UPGRADEREADY:
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                    if (placementObject != null)
                    {
                        RsFieldActionCtrl actionCtrl = placementObject.GetComponentInChildren<RsFieldActionCtrl>();
                        if (actionCtrl != null)
                        {
                            RsObjectHandler charHandler = RsObjectHandler.UniqueRoomCharHandler;
                            TileCoord closetSurCoord = new TileCoord();
                            bool canMoveToClosest = false;
                            // Finds the surrounding tile nearest to the room character and whether
                            // it can be reached. The action then starts from there and opens the
                            // upgrade window when it completes.
                            placementObject.FindNearSurroundCoord(charHandler.CharObj.MyWalkableKind, charHandler.CharObj.MyCoord, ref closetSurCoord, ref canMoveToClosest);
                            if (actionCtrl != null)
                                actionCtrl.DoActionStart(charHandler, closetSurCoord, canMoveToClosest, OpenItemUpgradeUI);
                        }
                    }
                }
                break;

            case Ref_BalloonIconType.UPGRADEFINISH:
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                    if (placementObject != null)
                    {
                        RsFieldActionCtrl actionCtrl = placementObject.GetComponentInChildren<RsFieldActionCtrl>();
                        if (actionCtrl != null)
                        { 
                            RsUIMode.WindowItemUpgradeResult.Request_ItemUpgradeResult(placementObject, actionCtrl.CraftingType);
                        }
                    }
                }
                break;

            case Ref_BalloonIconType.MAILBOXNEW:
                {
                    // The mailbox window does not open while the tutorial flag is set.
                    if (Constants.IsStartTutorial == false)
                    {
                        RsUIMode.Begin(eRsUIMode.Post_main, RsUIMode.eOption.useWindowTask);
                    }
                    
                }
                break;

            case Ref_BalloonIconType.FARMINGRESULT:
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                    if (placementObject != null)
                    {
                        placementObject.OnClicked_UIBalloon();
                    }
                }
                break;
            
            case Ref_BalloonIconType.FRIENDHEART:
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                    if (placementObject != null && placementObject.contextData != null)
                    {
                        RsRequest.Do_Visiting_Heart(placementObject);
                    }
                    else
                    {
                        RsDebug.LogError("OnClick_DefaultBalloonIcon().Ref_BalloonIconType.FRIENDHEART CDFieldObject is Null! ClientKey : {0}", uniqueKey);
                    }
                }
                break;

            case Ref_BalloonIconType.SHORTCUT:
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                    if (placementObject != null && placementObject.contextData != null)
                    {
                    }
                    else
                    {
                        RsDebug.LogError("OnClick_DefaultBalloonIcon().Ref_BalloonIconType.FRIENDHEART CDFieldObject is Null! ClientKey : {0}", uniqueKey);
                    }
                }
                break;

            case Ref_BalloonIconType.FRIENDFOOD:
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                    if (placementObject != null && placementObject.contextData != null)
                    {
                        RsRequest.Do_Eat_Food(placementObject);
                    }
                }
                break;

            case Ref_BalloonIconType.UI_LINK:
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                    if (placementObject != null)
                    {
                        // UI_LINK, CRAFTING and CLEANFOOD clicks all hand control to the placed
                        // object's release handler with false.
                        placementObject.OnReleaseObject(false);
                    }
                }
                break;
            case Ref_BalloonIconType.CRAFTING:
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                    if (placementObject != null)
                    {
                        placementObject.OnReleaseObject(false);
                    }
                }
                break;

            case Ref_BalloonIconType.MARKETSOLD:
                {
                    RsUIMode.Begin(eRsUIMode.Market, RsUIMode.eOption.useWindowTask);
                }
                break;

            case Ref_BalloonIconType.MARKETSALE:
                {
                    RsUIMode.Begin(eRsUIMode.Market_Friend, RsUIMode.eOption.useWindowTask);
                }
                break;

            case Ref_BalloonIconType.CLEANFOOD:
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(uniqueKey);
                    if (placementObject != null && placementObject.contextData != null)
                    {
                        placementObject.OnReleaseObject(false);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The disable callback registered by the Add* methods here, which finishes a CloseBalloon
    /// after the Disable tween by removing the record and returning its widget.
    /// </summary>
    public void OnTweenDisable_DefaultBalloonIcon(Ref_BalloonIconType kind, long uniqueKey)
    {
        RemoveBalloon(kind, uniqueKey);
    }
    #endregion

    #region Dialog

    /// <summary>
    /// Returns null in edit mode. The key is the handler's instance ID, so each handler has at most
    /// one dialog balloon, and adding again replaces its text in place. The handler's position is
    /// stored only here, so the balloon does not follow a moving handler unless this method is
    /// called again.
    /// </summary>
    public RsUIFieldBalloonInfo AddDialogBalloon(RsUIDialogBalloonHandler handler, string text)
    {
        if (ObjectManager.instance.isEditMode == true)
            return null;

        RsUIFieldBalloonInfo balloonInfo = AddBalloon(Ref_BalloonIconType.DIALOG, handler.GetInstanceID(), RsGameLayer.Field, handler.transform.position, RsUITweenAnimPlayer.eTweenSelfState.None, null, null, OnTweenDisable_DefaultBalloonIcon);
        if (balloonInfo != null)
        {
            RsUIDialogFieldBalloon dialogBalloon = balloonInfo.Balloon as RsUIDialogFieldBalloon;
            if (dialogBalloon != null)
            {
                // The balloon snaps to the shown pose, takes the text, and snaps to the hidden
                // pose before the Enable tween plays, so it animates in from hidden with the new
                // text already set.
                dialogBalloon.SetTweenSelfAnimationInstant(RsUITweenAnimPlayer.eTweenSelfState.Enable);
                dialogBalloon.SetText(text);
                dialogBalloon.SetTweenSelfAnimationInstant(RsUITweenAnimPlayer.eTweenSelfState.Disable);
                dialogBalloon.SetTweenSelfAnimation(RsUITweenAnimPlayer.eTweenSelfState.Enable);
            }
        }

        return balloonInfo;
    }

    #endregion // Dialog

    /// <summary>
    /// Runs after all Update calls in the frame, so camera movement made during Update is
    /// reflected. Nothing moves unless the game status is playing. It also spawns widgets for any
    /// record that has none.
    /// </summary>
    private void LateUpdate()
    {
        if (RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying == false)
            return;

        // The panel follows the UI position of the world origin and keeps its own z. The balloons'
        // local positions are then recomputed against that new transform.
        Vector3 pos = RsCamera.FieldPos_To_UIPos(Vector3.zero);
        transform.position = new Vector3(pos.x, pos.y, MyPanel.cachedTransform.position.z);
        
        // UpdateBalloonTransform only changes records and widgets and never adds or removes
        // dictionary entries, so both enumerators stay usable through the loop.
        IDictionaryEnumerator outerEnum = (IDictionaryEnumerator)KindDic.GetEnumerator();
        while( outerEnum.MoveNext() )
        {
            Dictionary<long, RsUIFieldBalloonInfo> innerDic = outerEnum.Value as Dictionary<long, RsUIFieldBalloonInfo>;
            if (innerDic != null)
            {
                IDictionaryEnumerator innerEnum = (IDictionaryEnumerator)innerDic.GetEnumerator();
                while (innerEnum.MoveNext())
                {
                    RsUIFieldBalloonInfo balloonInfo = innerEnum.Value as RsUIFieldBalloonInfo;
                    if (balloonInfo != null)
                    {
                        UpdateBalloonTransform(balloonInfo);
                    }
                }
            }
        }
    }
}
