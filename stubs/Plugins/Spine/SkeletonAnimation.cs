// Replaces the spine-unity components (SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation) with
// the project's additions (parts skins, dyeing colours, mesh caching, NGUI clipping, reset events).
// Keeps the skeleton, its animation state and what is set; draws nothing.
using System.Collections.Generic;
using Spine;
using UnityEngine;
using ZenteDex.GameData;

namespace Spine.Unity { }

// One material's share of a skeleton mesh, kept by RsSkeletonMeshCashingMgr.
public class Submesh { }

public class SkeletonDataAsset : ScriptableObject
{
    public SkeletonData skeletonData = new SkeletonData();
}

public class SkeletonRenderer : MonoBehaviour
{
    public enum eParts { hair, face, clothes, attached }

    public SkeletonDataAsset skeletonDataAsset;
    public Skeleton skeleton;
    public Color TintColor = Color.white;

    Dictionary<eParts, string> partsSkins = new Dictionary<eParts, string>();
    Dictionary<Attachment.eDyeingType, Type_ColorKindType> colorKinds = new Dictionary<Attachment.eDyeingType, Type_ColorKindType>();
    Dictionary<Attachment.eDyeingType, Color> compareColors = new Dictionary<Attachment.eDyeingType, Color>();
    bool isCashing;
    int cashingKind, cashingInstID;

    public virtual void Awake()
    {
        Reset();
    }

    public virtual void Reset()
    {
        skeleton = new Skeleton(skeletonDataAsset != null ? skeletonDataAsset.skeletonData : new SkeletonData());
    }

    // The mesh would be rebuilt here; nothing is drawn.
    public virtual void LateUpdate() { }

    public void SetPartsSkin(eParts parts, string skinName, bool reset)
    {
        partsSkins[parts] = skinName;
        if (reset)
            Reset();
    }

    public void SetColorKind(Attachment.eDyeingType dyeing, Type_ColorKindType kind) { colorKinds[dyeing] = kind; }

    public void SetCompareColor(Attachment.eDyeingType dyeing, Color color) { compareColors[dyeing] = color; }

    // The dyeing colours reach the attachments when a mesh is drawn; none is.
    public void SettingLayerColor() { }

    public void SetMeshCashingInfo(bool isCashingMode, int kind, int instID)
    {
        isCashing = isCashingMode;
        cashingKind = kind;
        cashingInstID = instID;
    }

    public void ClearMeshCashingInfo()
    {
        RsSkeletonMeshCashingMgr.ClearMeshCashingInfo(cashingKind, cashingInstID);
    }

    // Frames are cached as meshes are built; none is.
    public void UpdateCashingInfo(float time) { }

    // Clipping acts on the drawn mesh; none is.
    public void InitClippingByNGUI() { }

    public Vector3 GetSlotCenter(Slot slot)
    {
        return new Vector3(slot.Bone.WorldX, slot.Bone.WorldY, 0);
    }
}

public class SkeletonAnimation : SkeletonRenderer
{
    public delegate void ResetDelegate(SkeletonAnimation skeleton, Spine.AnimationState state);

    public Spine.AnimationState state;
    public bool loop;
    public float timeScale = 1;
    public event ResetDelegate OnResetBefore, OnResetAfter;

    string animationName;

    public string AnimationName
    {
        get
        {
            TrackEntry entry = state != null ? state.GetCurrent(0) : null;
            return entry != null ? entry.Animation.Name : null;
        }
        set
        {
            if (state == null)
                Reset();
            if (value == AnimationName)
                return;
            animationName = value;
            state.SetAnimation(0, value, loop);
        }
    }

    public override void Reset()
    {
        if (OnResetBefore != null)
            OnResetBefore(this, state);
        base.Reset();
        state = new Spine.AnimationState(new AnimationStateData(skeleton.data));
        if (OnResetAfter != null)
            OnResetAfter(this, state);
        if (!string.IsNullOrEmpty(animationName))
            state.SetAnimation(0, animationName, loop);
    }

    // mix: the blend from the previous animation, which only shows in a drawn mesh.
    public void SetAnimationName(string name, float mix)
    {
        if (state == null)
            Reset();
        animationName = name;
        state.SetAnimation(0, name, loop);
    }

    public void SetTimeScale(float scale) { timeScale = scale; }

    public virtual void Update()
    {
        if (state == null)
            return;
        state.Update(Time.deltaTime * timeScale);
        state.Apply(skeleton);
    }
}
