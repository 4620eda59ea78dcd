/*
 * Static front end to the effect pool reached through RsEffectPool.Get. Each Spawn variant takes
 * an RsEffectControl from the pool by prefab or by name, then calls its Init with pool kind, name,
 * optional transform to follow, attach flags, position or offset, angle, scale and mirror flag.
 * The HUD variants add or reuse a render-queue or sorting-order component on the spawned object
 * and apply it at once. DeSpawn stops particles and, while the pool is instanced, hands the
 * transform back.
 */
using System;
using UnityEngine;

public static class RsEffect
{
    #region Public
    public enum ePool
    {
        GameEffect,
        HudEffect,
        None,
    }

    /// <summary>
    /// Bit flags. AutoHudScale also carries the FollowScale bit: it is 16 | 4 = 20 and
    /// FollowPos_AutoHudScale is 21, so a FollowScale test is true for every *_AutoHudScale value.
    /// </summary>
    [Flags]
    public enum eAttachType
    {
        None = 0,
        FollowPos = 1 << 0,
        FollowRot = 1 << 1,
        FollowScale = 1 << 2,
        FollowPosRot = FollowPos | FollowRot,
        FollowAll = FollowPos | FollowRot | FollowScale,

        Child = 1 << 3,

        AutoHudScale = (1 << 4) | FollowScale,
        FollowPos_AutoHudScale = FollowPos | AutoHudScale,
        FollowPosRot_AutoHudScale = FollowPos | FollowRot | AutoHudScale,
        Child_AutoHudScale = AutoHudScale | Child,

        PosY_Zero = 1 << 5,
        Prefab_Rot = 1 << 6,
    }

    /// <summary>
    /// Reports false when no pool exists instead of asking it.
    /// </summary>
    public static bool IsHaveEffect(string objName)
    {
        if (RsEffectPool.Get == null)
        {
            return false;
        }

        return RsEffectPool.Get.IsHaveEffect(objName);
    }

    /// <summary>
    /// World-space spawn: the pool places the effect at pos and rot, and Init gets no transform and
    /// attach type None. A missing pool or no pooled effect returns null.
    /// </summary>
    public static RsEffectControl Spawn(GameObject obj, Vector3 pos, Quaternion rot, Vector3 scale, bool xMirror)
    {
        if (RsEffectPool.Get == null)
        {
            return null;
        }

        RsEffectControl effect = RsEffectPool.Get.Spawn_Effect(obj, pos, rot);
        if (effect != null)
        {
            effect.Init(ePool.GameEffect, obj.ToString(), null, eAttachType.None, pos, rot.eulerAngles, scale, xMirror);
        }

        return effect;
    }

    public static RsEffectControl Spawn(string objName, Vector3 pos, Quaternion rot, Vector3 scale, bool xMirror)
    {
        if (RsEffectPool.Get == null)
        {
            return null;
        }

        RsEffectControl effect = RsEffectPool.Get.Spawn_Effect(objName, pos, rot);
        if (effect != null)
        {
            effect.Init(ePool.GameEffect, objName, null, eAttachType.None, pos, rot.eulerAngles, scale, xMirror);
        }

        return effect;
    }

    /// <summary>
    /// Rotation is the target's with FollowRot, else the prefab's local rotation with Prefab_Rot,
    /// else identity; FollowRot wins when both are set. Needs RsEffectPool.Get to exist, as it is
    /// used unchecked.
    /// </summary>
    public static RsEffectControl Spawn(GameObject obj, Transform trans, eAttachType attachType, Vector3 vecOffset, Vector3 scale, bool xMirror)
    {
        Quaternion rot = Quaternion.identity;
        if ((attachType & eAttachType.FollowRot) == eAttachType.FollowRot)
        {
            rot = trans.rotation;
        }
        else if ((attachType & eAttachType.Prefab_Rot) == eAttachType.Prefab_Rot)
        {
            rot = obj.transform.localRotation;
        }

        // Scales the offset by scale's length relative to (1,1,1): a scale of (2,2,2) gives 2√3/√3
        // = 2 and doubles the offset.
        vecOffset *= scale.magnitude / Vector3.one.magnitude;

        RsEffectControl effect = RsEffectPool.Get.Spawn_Effect(obj, trans.position + vecOffset, rot);
        if (effect != null)
        {
            // Init receives the scaled offset rather than the world position, plus the target and
            // flags.
            effect.Init(ePool.GameEffect, obj.ToString(), trans, attachType, vecOffset, Vector3.zero, scale, xMirror);
        }

        return effect;
    }
    /// <summary>
    /// Unlike the GameObject form, Prefab_Rot is not consulted: rotation is the target's with
    /// FollowRot, otherwise identity.
    /// </summary>
    public static RsEffectControl Spawn(string objName, Transform trans, eAttachType attachType, Vector3 vecOffset, Vector3 scale, bool xMirror)
    {
        Quaternion rot = Quaternion.identity;
        if ((attachType & eAttachType.FollowRot) == eAttachType.FollowRot)
        {
            rot = trans.rotation;
        }

        vecOffset *= scale.magnitude / Vector3.one.magnitude;

        RsEffectControl effect = RsEffectPool.Get.Spawn_Effect(objName, trans.position + vecOffset, rot);
        if (effect != null)
        {
            effect.Init(ePool.GameEffect, objName, trans, attachType, vecOffset, Vector3.zero, scale, xMirror);
        }

        return effect;
    }

    /// <summary>
    /// Spawns at the origin with identity rotation and leaves placement to Init, which gets pos,
    /// angle and the optional transform and flags.
    /// </summary>
    public static RsEffectControl SpawnHudBase(GameObject obj, ePool poolType, Vector3 pos, Vector3 angle, Vector3 scale, bool xMirror, Transform trans = null, eAttachType attachType = eAttachType.None)
    {
        RsEffectControl effect = null;
        effect = RsEffectPool.Get.Spawn_Effect(obj, Vector3.zero, Quaternion.identity);
        if (effect != null)
        {
            effect.Init(poolType, obj.ToString(), trans, attachType, pos, angle, scale, xMirror);
        }

        return effect;
    }

    public static RsEffectControl SpawnHud(GameObject obj, Vector3 pos, Vector3 angle, Vector3 scale, bool xMirror, Transform trans = null, eAttachType attachType = eAttachType.None)
    {
        return SpawnHudBase(obj, ePool.HudEffect, pos, angle, scale, xMirror, trans, attachType);
    }

    /// <summary>
    /// Null obj returns null. Otherwise spawns a HUD effect, by default with
    /// FollowPos_AutoHudScale, and configures an RsUIRenderQueueSetting, reusing one already on the
    /// object.
    /// </summary>
    public static RsEffectControl SpawnHud_RenderQueueSetting(GameObject obj, UIPanel panel, UIWidget widget, RsUIRenderQueueSetting.eSettingType setting, Transform trans, Vector3 pos, Vector3 angle, Vector3 scale, bool xMirror, eAttachType attachType = eAttachType.FollowPos_AutoHudScale, int renderQueueValue = 20000)
    {
        if (obj == null)
        {
            return null;
        }

        RsEffectControl ctrl = null;
        ctrl = SpawnHud(obj, pos, angle, scale, xMirror, trans, attachType);
        if (ctrl != null)
        {
            RsUIRenderQueueSetting renderQueueSetting = ctrl.gameObject.GetComponent<RsUIRenderQueueSetting>();
            if (renderQueueSetting == null)
            {
                renderQueueSetting = ctrl.gameObject.AddComponent<RsUIRenderQueueSetting>();
            }

            renderQueueSetting.m_Panel = panel;
            renderQueueSetting.m_Widget = widget;
            renderQueueSetting.m_SettingType = setting;
            renderQueueSetting.m_OnlyValueRenderQueue = renderQueueValue;

            // Called directly so the new values apply now instead of at Unity's next Update.
            renderQueueSetting.Update();
        }

        return ctrl;
    }

    public static RsEffectControl SpawnHud_SortingOrderSetting(GameObject obj, UIPanel panel, UIWidget widget, RsUISortingOrderSetting.eSettingType setting, Transform trans, Vector3 pos, Vector3 angle, Vector3 scale, bool xMirror, eAttachType attachType = eAttachType.FollowPos_AutoHudScale, int sortingOrder = 20000)
    {
        if (obj == null)
        {
            return null;
        }

        RsEffectControl ctrl = null;
        ctrl = SpawnHud(obj, pos, angle, scale, xMirror, trans, attachType);
        if (ctrl != null)
        {
            RsUISortingOrderSetting sortingOrderSetting = ctrl.gameObject.GetComponent<RsUISortingOrderSetting>();
            if (sortingOrderSetting == null)
            {
                sortingOrderSetting = ctrl.gameObject.AddComponent<RsUISortingOrderSetting>();
            }

            sortingOrderSetting.m_Panel = panel;
            sortingOrderSetting.m_Widget = widget;
            sortingOrderSetting.m_SettingType = setting;
            sortingOrderSetting.m_OnlyValueSortingOrder = sortingOrder;

            // Same steps as the render-queue variant; LateUpdate is called at once to apply the
            // order before returning.
            sortingOrderSetting.LateUpdate();
        }

        return ctrl;
    }

    /// <summary>
    /// Ignores null controls and ones not marked IsSpawned. Otherwise the owner is cleared and
    /// particles stopped, but the transform returns to the pool only while
    /// RsEffectPool.IsInstancing is true.
    /// </summary>
    public static void DeSpawn(RsEffectControl effectCtrl)
    {
        if (effectCtrl == null || effectCtrl.IsSpawned == false)
        {
            return;
        }

        effectCtrl.MyOwner = null;
        effectCtrl.StopParticles();

        bool bDeSpawn = true;

        if (RsEffectPool.IsInstancing == false)
            return;

        if (bDeSpawn)
            RsEffectPool.Get.DeSpawn_Effect(effectCtrl.transform);
    }

    /// <summary>
    /// With OnlyLoop true, the default, only loop effects are despawned. The caller's variable is
    /// set to null either way.
    /// </summary>
    public static void DeSpawnEffectCtrl(ref RsEffectControl effectCtrl, bool OnlyLoop = true)
    {
        if (effectCtrl != null)
        {
            if (OnlyLoop == false || effectCtrl.IsLoopEffect)
            {
                DeSpawn(effectCtrl);
            }

            effectCtrl = null;
        }
    }

    /// <summary>
    /// Passes a copy of the reference, so the caller's own variable is not nulled.
    /// </summary>
    public static void DeSpawnEffectCtrl(RsEffectControl effectCtrl, bool OnlyLoop = true)
    {
        DeSpawnEffectCtrl(ref effectCtrl, OnlyLoop);
    }
    #endregion //Public
}
