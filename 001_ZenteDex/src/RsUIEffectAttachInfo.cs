/*
 * Serializable inspector settings for one UI-attached effect. Spawn releases any effect already
 * held, then spawns PrefabObj through RsEffect.SpawnHud_SortingOrderSetting with these panel,
 * widget, transform, offset, scale and sorting values. Despawn releases the effect, and Enable and
 * Disable only toggle its GameObject.
 */
using UnityEngine;

/// <summary>
/// 전투 및 UI이펙트에서 부모오브젝트을 관리하는 클래스입니다.
/// 기본 기능과 더불어 Despawn 옵션을 줄수 있습니다.(루프 이펙트 Despawn)
/// </summary>
[System.Serializable]
public class RsUIEffectAttachInfo
{
    public GameObject PrefabObj;

    public UIPanel Panel;
    public UIWidget Widget;

    public RsUISortingOrderSetting.eSettingType SettingType = RsUISortingOrderSetting.eSettingType.Panel_Front;

    public UnityEngine.Transform AttachTrans;

    public RsEffect.eAttachType AttachType = RsEffect.eAttachType.FollowPos_AutoHudScale;
    public Vector3 Pos = new Vector3(0f, 0f, 0f);
    public Vector3 Angle = new Vector3(0f, 0f, 0f);
    public float Scale = 1f;
    public int SortingOrderValue = 20000;
    public bool SpawnOnlyActive = true;

    public bool DespawnOnlyLoop = false;

    protected RsEffectControl mEffectCtrl;

    public virtual void Spawn()
    {
        // With SpawnOnlyActive set, an attach transform that is inactive in the hierarchy skips
        // the spawn and keeps any previous effect.
        if (AttachTrans != null &&
            SpawnOnlyActive &&
            AttachTrans.gameObject.activeInHierarchy == false)
        {
            RsDebug.LogWarning(eRsDebug.UI, "RsUIEffectAttachInfo.Spawn() [ SpawnOnlyActive = true, AttachTrans.activeInHierarchy == false ]");
            return;
        }

        // The previous effect is released first, following DespawnOnlyLoop, before mEffectCtrl is
        // replaced.
        RsEffect.DeSpawnEffectCtrl(ref mEffectCtrl, DespawnOnlyLoop);

        if (PrefabObj != null)
        {
            // Scale is applied uniformly on all three axes and mirroring is off.
            mEffectCtrl = RsEffect.SpawnHud_SortingOrderSetting(PrefabObj, Panel, Widget, SettingType, AttachTrans, Pos, Angle, Vector3.one * Scale, false, AttachType, SortingOrderValue);
        }
    }

    public virtual void Despawn()
    {
        RsEffect.DeSpawnEffectCtrl(ref mEffectCtrl, DespawnOnlyLoop);
    }

    public void Enable()
    {
        if (mEffectCtrl != null)
        {
            mEffectCtrl.gameObject.SetActive(true);
        }
    }

    public void Disable()
    {
        if (mEffectCtrl != null)
        {
            mEffectCtrl.gameObject.SetActive(false);
        }
    }
}
