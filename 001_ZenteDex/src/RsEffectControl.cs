/*
 * Drives one particle effect through a spawn cycle. Awake caches each child ParticleSystem with
 * its emission module and playback speed, every child renderer, and the instanced materials that
 * expose both mirror and world-position properties. Init places and scales the object relative to
 * an attach transform, multiplies particle gravity by the effect scale, restarts the particles and
 * recomputes the lifetime. LateUpdate follows the attach transform, refreshes the mirror materials
 * and advances time while not paused. It then despawns through RsEffect, or deactivates the
 * object, once a non-looping effect has run out or a looping effect has lost its owner.
 * OnDespawned stops the particles, clears attach and UI sorting state and divides the gravity
 * scaling back out, so the next Init starts from prefab values.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsEffectControl : MonoBehaviour
{
    string PrefabName;

    /// <summary>
    /// 생성자 정보
    /// </summary>
    public RsEffectOwner MyOwner{
        // The owner is held through a WeakReference, so this effect does not keep it alive; the
        // getter returns null once the target is collected or when no owner was set.
        get{
            if( mWeakMyOwner != null && mWeakMyOwner.Target != null )
            {
                return mWeakMyOwner.Target as RsEffectOwner;
            }

            return null;
        }

        set{
            if( value != null )
            {
                // Records that an owner was assigned, so LateUpdate can tell an owner that has
                // vanished from one that was never given.
                IsHaveOwner = true;

                // A new WeakReference is made only when none exists or it points at another
                // object; assigning the same owner again keeps the existing reference.
                if( mWeakMyOwner == null ||
                    mWeakMyOwner.Target != value )
                {
                    mWeakMyOwner = new System.WeakReference(value);
                }
                else
                {
                    RsEffectOwner owner = mWeakMyOwner.Target as RsEffectOwner;
                    if( owner != value )
                    {
                        mWeakMyOwner = new System.WeakReference(value);
                    }
                }
            }
            else
            {
                IsHaveOwner = false;
                mWeakMyOwner = null;
            }
        }
    }
    protected bool IsHaveOwner;
    protected System.WeakReference mWeakMyOwner = null;

    /// <summary>
    /// Filled in Awake and null before it, which is why the methods below check for null first.
    /// </summary>
    ParticleInfo[] ParticleInfos;

    public class ParticleInfo
    {
        public ParticleSystem ps;
        public ParticleSystem.EmissionModule psemit;
        /// <summary>
        /// The speed at Awake; OnPauseMode restores it when unpausing.
        /// </summary>
        public float playbackSpeed = 1f;
    }

    /// <summary>
    /// 이펙트에 붙어있는 렌더러 
    /// </summary>
    Renderer[] MyRenderers;

    bool m_IsLoopEffect = false;
    /// <summary>
    /// On 일때 디스폰시 강제 종료하지 않는다.
    /// </summary>
    public bool IsLoopEffect
    {
        get { return m_IsLoopEffect; }
        protected set { m_IsLoopEffect = value; }
    }
    /// <summary>
    /// 이펙트가 지속되는 시간
    /// </summary>
    public float maxLifeTime { get; protected set; }

    /// <summary>
    /// 파티클 Alive체크
    /// </summary>
    bool m_DespawnByParticleAlive = true;
    public bool DespawnByParticleAlive
    {
        get { return m_DespawnByParticleAlive; }
        set { m_DespawnByParticleAlive = value; }
    }

    /// <summary>
    /// Seconds counted in LateUpdate since the last InitLifeTime, compared against maxLifeTime.
    /// </summary>
    float elapedLifeTime = 0;

    [System.NonSerialized]
    [HideInInspector]
    public bool IsSpawned = false;

    /// <summary>
    /// Set by OnSpawned and cleared by OnDespawned; LateUpdate uses it to choose between
    /// RsEffect.DeSpawn and plain deactivation.
    /// </summary>
    protected bool IsSpawndByPool;

    UnityEngine.Transform AttachTrans = null;
    bool m_xMirror = false;

    /// <summary>
    /// 파티클의 기본 스케일 곱
    /// </summary>
    float particleScale = 1.0f;
    /// <summary>
    /// 이전 스케일 저장용. 스케일 계산후 복구시 필요.
    /// </summary>
    float lastParticleScale = 1.0f;

    [HideInInspector]
    public RsEffect.ePool poolType = RsEffect.ePool.None;

    RsEffect.eAttachType AttachType;
    Vector3 m_posOffset = Vector3.zero;
    Vector3 m_rotOffset = Vector3.zero;

    //RESPONSIVE_UI
    RsUIRenderQueueSetting m_renderQueueSetting;
    RsUISortingOrderSetting m_sortingOrderSetting;

    /// <summary>
    /// The component lookup is cached on first use; when the component is absent the lookup is
    /// repeated on each access and null is returned.
    /// </summary>
    RsUIRenderQueueSetting renderQueueSetting
    {
        get
        {
            if(m_renderQueueSetting == null)
            {
                m_renderQueueSetting = gameObject.GetComponent<RsUIRenderQueueSetting>();
            }
            return m_renderQueueSetting;
        }
    }
    RsUISortingOrderSetting sortingOrderSetting
    {
        get
        {
            if(m_sortingOrderSetting == null)
            {
                m_sortingOrderSetting = gameObject.GetComponent<RsUISortingOrderSetting>();
            }
            return m_sortingOrderSetting;
        }
    }

    public string GetPrefabName()
    {
        return PrefabName;
    }

    /// <summary>
    /// Captured on the first Init, before any scale is written, so each later Init multiplies from
    /// the prefab's own scale instead of compounding earlier spawns.
    /// </summary>
    Vector3 PrefabLocalScale = Vector3.one;
    bool IsPrefabScaleSaved = false;
    Vector3 m_initScale = Vector3.one;
    /// <summary>
    /// True from an Init that scaled particles until the matching OnDespawned; tells ApplyScale and
    /// OnDespawned that gravity still has to be divided back.
    /// </summary>
    bool IsScaleApplied = false;

    #region Awake 이후 캐싱한 Mirror Material 업데이트

    /// <summary>
    /// Property IDs are resolved once for all instances.
    /// </summary>
    static int PropID_Mirror = Shader.PropertyToID("_Mirror");
    static int PropID_WorldPos = Shader.PropertyToID("_WorldPos");

    /// <summary>
    /// Renderer.material gives each renderer its own material instance, so the values written here
    /// affect only this effect.
    /// </summary>
    List<Material> MirrorMaterials = new List<Material>();

    #endregion

    // Unity Method ////////////////////////////////////////////////////////////

    void Awake()
    {
        //컴포넌트를 매번 구하기 때문에 오버헤드가 상당하여 Awake에서 처리.
        ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>();

        List<ParticleInfo> list = new List<ParticleInfo>();

        // The emission module and playback speed are read once here, not on every stop, play or
        // pause.
        for (int i = 0; i < particles.Length; i++)
        {
            ParticleInfo info = new ParticleInfo();
            info.ps = particles[i];
            info.psemit = particles[i].emission;
            info.playbackSpeed = particles[i].playbackSpeed;

            list.Add(info);
        }

        ParticleInfos = list.ToArray();

        // The true argument includes renderers on inactive children.
        MyRenderers = GetComponentsInChildren<Renderer>(true);

        #region Awake에서 Mirror Mat 캐싱하는 코드

        MirrorMaterials.Clear();

        for (int i = 0; i < MyRenderers.Length; i++)
        {
            if (MyRenderers[i] != null)
            {
                Material mat = MyRenderers[i].material;
                // Only materials that expose both _Mirror and _WorldPos are kept;
                // UpdateMirrorMaterial writes to them on every LateUpdate.
                if (mat != null && mat != null && mat.HasProperty(PropID_Mirror) && mat.HasProperty(PropID_WorldPos))
                {
                    MirrorMaterials.Add(mat);
                }
            }
        }

        #endregion

        ReapplyShaders();
    }

    public int socketType = -1;

    /// <summary>
    /// 이펙트에 크기에 따라 파티클의 크기를 조정합니다.
    /// </summary>
    /// <param name="particle"></param>
    void ApplyScale(ParticleSystem particle)
    {
        // When a scale is still applied, it is divided out first, so gravity ends at base times
        // particleScale. Example: base 1, previous scale 2 gives 2; a new scale of 0.5 gives 2 / 2
        // * 0.5 = 0.5.
        if (IsScaleApplied)
        {
            RevertScale(particle);
        }

        particle.gravityModifier *= particleScale;  //파티클에 중력 곱
    }

    /// <summary>
    /// 적용했던 스케일을 되돌립니다. 
    /// </summary>
    /// <param name="particle"></param>
    void RevertScale(ParticleSystem particle)
    {
        // lastParticleScale is either 1 or a value clamped to at least 1e-7 in Init, so this
        // division never divides by zero.
        particle.gravityModifier /= lastParticleScale;     //파티클에 중력 곱
    }

    void RegistMirrorMaterial(Material originalMat)
    {
    }

    void OnEnable()
    {
        // Awake runs before OnEnable, so ParticleInfos is already filled when the lifetime is
        // computed here.
        InitLifeTime();
    }

    void InitLifeTime()
    {
        //제작시 논루프 이펙트를 루프로 변경할 수도 있기 때문에 OnEnable에서 처리.
        maxLifeTime = 0;
        IsLoopEffect = false;

        if (ParticleInfos != null)
        {
            for (int i = 0; i < ParticleInfos.Length; i ++ )
            {
                ParticleSystem ps = ParticleInfos[i].ps;

                if( ps == null )
                {
                    continue;
                }

                // The lifetime is the largest duration plus start delay. Example: systems with 1.0
                // s and a 0.5 s delay and 2.0 s with no delay give 2.0. A single looping system
                // marks the whole effect as looping.
                if (maxLifeTime < ps.duration + ps.startDelay)
                {
                    maxLifeTime = ps.duration + ps.startDelay;
                }

                if (ps.loop)
                {
                    IsLoopEffect = true;
                }
            }
        }

        // Restarts the despawn countdown.
        elapedLifeTime = 0;
    }

    bool isPause = false;

    // Key Method //////////////////////////////////////////////////////////////

    /// <summary>
    /// pos은 localPosition  angle은 localRotation 으로 동작합니다. AttachType은 eAttachType의 비트 연산자로 작동합니다.
    /// </summary>
    /// <param name="pool"></param>
    /// <param name="name"></param>
    /// <param name="trans"></param>
    /// <param name="attachType"></param>
    /// <param name="pos"></param>
    /// <param name="angle"></param>
    /// <param name="scale"></param>
    /// <param name="xMirror"></param>
    /// <returns>이펙트에 디스폰코드가 없으면 false</returns>
    public bool Init(RsEffect.ePool pool, string name, UnityEngine.Transform trans, RsEffect.eAttachType attachType, Vector3 pos, Vector3 angle, Vector3 scale, bool xMirror)
    {
        // The order is: stop, place, scale, scale the particles, play, then recompute the
        // lifetime. The return value is the IsLoopEffect that InitLifeTime computes at the end.
        isPause = false;

        StopParticles();

        m_xMirror = xMirror;

        poolType = pool;

        PrefabName = name;
        AttachTrans = trans;
        AttachType = attachType;

        // 기본 스케일
        UnityEngine.Vector3 ScaleBase = UnityEngine.Vector3.one;

        // 머리 위에 뜨는 이펙트인 경우, 이펙트의 스케일을 UIRoot의 크기에 맞게 조절합니다. ( 해상도에 영향을 받지 않는 머리위 출력 )
        if (poolType == RsEffect.ePool.HudEffect && (attachType & RsEffect.eAttachType.AutoHudScale) != 0 && AttachTrans != null)
        {
            // Both heights start at 2, so a failed lookup leaves the ratio at 1. Example: an
            // initial height of 720 and a current height of 1440 halve ScaleBase.
            float UIRootInitHeight = 2f;
            float UIRootCurrHeight = 2f;

            if (UIRoot.GetUIRootHeightInfo(AttachTrans.gameObject, ref UIRootInitHeight, ref UIRootCurrHeight))
            {
                if (UIRootCurrHeight > 0.0f)
                {
                    ScaleBase = RsUtil.GetRelativeScaleUIRoot(AttachTrans.gameObject);

                    if (UIRootCurrHeight > 0.0f)
                    {
                        ScaleBase.x *= UIRootInitHeight / UIRootCurrHeight;
                        ScaleBase.y *= UIRootInitHeight / UIRootCurrHeight;
                        ScaleBase.z *= UIRootInitHeight / UIRootCurrHeight;
                    }
                }
            }
        }

        if (!IsPrefabScaleSaved)
        {
            PrefabLocalScale = this.transform.localScale;
            IsPrefabScaleSaved = true;
        }

        // 최종 스케일 적용.
        m_initScale.x = scale.x * PrefabLocalScale.x * ScaleBase.x;
        m_initScale.y = scale.y * PrefabLocalScale.y * ScaleBase.y;
        m_initScale.z = scale.z * PrefabLocalScale.z * ScaleBase.z;

        // Reduces the scale to one number relative to the unit vector: uniform s gives s, and
        // (1,1,0) gives about 0.816.
        float effectScale = m_initScale.magnitude / Vector3.one.magnitude;

        // The Child flag takes precedence: the effect is parented and pos and angle become local
        // values. The offsets are cleared because the parent already carries the effect along.
        if ((attachType & RsEffect.eAttachType.Child) != 0 && AttachTrans != null)
        {
            this.transform.parent = AttachTrans;
            this.transform.localPosition = pos;
            this.transform.localEulerAngles = angle;
            m_posOffset = Vector3.zero;
            m_rotOffset = Vector3.zero;
        }
        else if ((attachType == RsEffect.eAttachType.None) || (attachType == RsEffect.eAttachType.AutoHudScale))
        {
            // With no follow flags the effect is placed once. With an attach transform, pos is an
            // offset from that transform's world position.
            if (AttachTrans == null)
            {
                transform.position = pos;
                transform.eulerAngles = angle;
                m_posOffset = Vector3.zero;
                m_rotOffset = Vector3.zero;
            }
            else
            {
                transform.position = AttachTrans.position + pos;
                transform.localRotation = Quaternion.identity;
                m_posOffset = Vector3.zero;
                m_rotOffset = Vector3.zero;
            }
        }
        else
        {
            // Any other flag combination stores the offsets, and UpdateAttachInfo applies them now
            // and again on every LateUpdate.
            if (AttachTrans != null)
            {
                m_posOffset = pos;
                m_rotOffset = angle;

                UpdateAttachInfo();
            }
            else
            {
                GetComponent<Transform>().position = pos;
                GetComponent<Transform>().rotation = Quaternion.Euler(angle);
            }
        }

        // Set after parenting, so the scale is local to the new parent.
        this.transform.localScale = m_initScale;

        // The mirror materials receive the final position only after placement.
        UpdateMirrorMaterial();

        //파티클 크기에 따른 시뮬레이션 변경이 필요할 수 있어서 파티클 계산을 한번 돌려준다.
        if (ParticleInfos != null && ParticleInfos.Length > 0)
        {
            // Clamped away from zero so that RevertScale can divide by it later.
            particleScale = Mathf.Max(effectScale, 0.0000001f);

            for (int i = 0; i < ParticleInfos.Length; i++)
            {
                ParticleSystem particle = ParticleInfos[i].ps;

                if (particle != null)
                {
                    //파티클의 크기를 시뮬레이션 강제 갱신전에 먼저 조정해주지 않으면 기본 파티클 설정만으로 갱신 되어 버린다.
                    ApplyScale(particle);
                }
            }

            // Set after the loop, so ApplyScale inside the loop still sees the previous
            // IsScaleApplied and lastParticleScale.
            IsScaleApplied = true;
            lastParticleScale = particleScale;
        }

        // InitLifeTime runs after Play and resets the elapsed time for this spawn.
        PlayParticles();

        InitLifeTime();

        IsSpawned = true;

        return IsLoopEffect;
    }


    // 레이어를 틀어주는 공통 함수( 클리커 카메라용 )
    public void SettingLayer(GameObject owner)
    {
        RsUtil.SetLayerRecursively(this.gameObject, owner.layer);
    }

    /// <summary>
    /// Mat이 리로드 될 일이 있을 때 셰이더들을 다시 적용해 줍니다.
    /// </summary>
    protected void ReapplyShaders()
    {
    }

    void UpdateMirrorMaterial()
    {
        foreach (Material mat in MirrorMaterials)
        {
            // -1 when mirrored on x, 1 otherwise.
            mat.SetFloat(PropID_Mirror, m_xMirror ? -1f : 1f);
            mat.SetVector(PropID_WorldPos, gameObject.transform.position);
        }
    }

    public void OnSpawned(PathologicalGames.SpawnPool pool)
    {
        // RsEffectPool also calls this right after it adds the component.
        IsSpawndByPool = true;
    }

    public void OnDespawned(PathologicalGames.SpawnPool pool)
    {
        // Undoes the spawn state, so a pooled instance can be initialized again from its prefab
        // values.
        StopParticles();

        IsSpawndByPool = false;

        AttachTrans = null;
        AttachType = RsEffect.eAttachType.None;

        //RESPONSIVE_UI
        if (renderQueueSetting != null)
        {
            renderQueueSetting.m_SettingType = RsUIRenderQueueSetting.eSettingType.None;

            renderQueueSetting.m_Widget = null;
            renderQueueSetting.m_Panel = null;
        }
        if (sortingOrderSetting != null)
        {
            sortingOrderSetting.m_SettingType = RsUISortingOrderSetting.eSettingType.None;

            sortingOrderSetting.m_Widget = null;
            sortingOrderSetting.m_Panel = null;
        }

        IsSpawned = false;

        // Divides out the gravity scale and resets lastParticleScale to 1, so the next ApplyScale
        // starts from the base gravity.
        if (IsScaleApplied)
        {
            if (ParticleInfos != null)
            {
                for (int i = 0; i < ParticleInfos.Length; i++)
                {
                    ParticleSystem particle = ParticleInfos[i].ps;

                    if (particle != null)
                    {
                        RevertScale(particle);
                    }
                }
            }

            lastParticleScale = 1.0f;
            IsScaleApplied = false;
        }
    }

    void Start()
    {
    }

    void UpdateAttachInfo()
    {
        if (AttachTrans != null)
        {
            // FollowPos requires all of its bits to be set, while FollowRot below matches on any
            // bit. PosY_Zero moves the followed position down to y = 0.
            if ((AttachType & RsEffect.eAttachType.FollowPos) == RsEffect.eAttachType.FollowPos)
            {
                Vector3 attachPos = AttachTrans.position + m_posOffset;

                gameObject.transform.position = AttachTrans.position + m_posOffset;

                if ((AttachType & RsEffect.eAttachType.PosY_Zero) == RsEffect.eAttachType.PosY_Zero)
                {
                    attachPos.y = 0.0f;

                    gameObject.transform.position = attachPos;
                }
            }

            if ((AttachType & RsEffect.eAttachType.FollowRot) != 0)
            {
                gameObject.transform.eulerAngles = AttachTrans.eulerAngles + m_rotOffset;
            }
        }
    }

    void LateUpdate()
    {
        UpdateMirrorMaterial();
        UpdateAttachInfo();

        // Paused time does not count toward the lifetime.
        if (!isPause)
        {
            elapedLifeTime += Time.deltaTime;
        }

        bool bDeSpawn = false;

        // Past the lifetime, a non-looping effect waits, when DespawnByParticleAlive is set, until
        // no particle system reports IsAlive. Otherwise, or when there are no particle systems, it
        // despawns at once.
        if (maxLifeTime < elapedLifeTime && !IsLoopEffect)
        {
            if (DespawnByParticleAlive && ParticleInfos != null && ParticleInfos.Length > 0)
            {
                bDeSpawn = true;
                
                for (int i = 0; i < ParticleInfos.Length; i++)
                {
                    ParticleSystem particle = ParticleInfos[i].ps;
                    
                    if (particle != null && particle.IsAlive())
                    {
                        bDeSpawn = false;
                        break;
                    }
                }
            }
            else
            {
                bDeSpawn = true;
            }
        }

        // 루프로 돌고 있는 이펙트에서 Owner가 없어지면 강제로 이펙트 종료.
        if(IsLoopEffect && IsHaveOwner && MyOwner == null)
        {
            bDeSpawn = true;
        }

        if (bDeSpawn)
        {
            // Pooled instances go back to the pool; the others are only deactivated.
            if ( IsSpawndByPool )
            {
                RsEffect.DeSpawn(this);
            }
            else
            {
                RsUtil.SetActive(this.gameObject, false);
            }
        }
    }

    public void OnPauseMode(bool bPause)
    {
        isPause = bPause;

        // isPause is set before the early returns, so the lifetime freezes even when the particle
        // systems are left untouched.
        if (ParticleInfos == null)
        {
            return;
        }

        if (!gameObject.activeSelf)
        {
            return;
        }

        for (int i = 0; i < ParticleInfos.Length; i++)
        {
            ParticleSystem ps = ParticleInfos[i].ps;

            // Only live systems are changed; a playback speed of 0 freezes them in place.
            if (ps && ps.IsAlive())
            {
                if (bPause)
                {
                    ps.playbackSpeed = 0f;
                }
                else
                {
                    ps.playbackSpeed = ParticleInfos[i].playbackSpeed;
                }
            }
        }
    }

    /// <summary>
    /// 파티클중 가장 길게 지속되는 파티클의 시간을 반환합니다.
    /// </summary>
    /// <returns></returns>
    public float GetMaxDuration()
    {
        // Uses duration alone, without the start delay that maxLifeTime adds.
        float maxtime = 0f;

        if (ParticleInfos != null)
        {
            for (int i = 0; i < ParticleInfos.Length; i++)
            {
                ParticleSystem particle = ParticleInfos[i].ps;

                if (particle != null && particle.duration > maxtime)
                {
                    maxtime = particle.duration;
                }
            }
        }

        return maxtime;
    }

    public bool IsActive()
    {
        if (ParticleInfos != null)
        {
            for (int i = 0; i < ParticleInfos.Length; i++)
            {
                ParticleSystem particle = ParticleInfos[i].ps;

                // True as soon as any cached system is alive; false when there are none.
                if (particle != null && particle.IsAlive())
                {
                    return true;
                }
            }
        }

        return false;
    }

    public void StopParticles()
    {
        if (ParticleInfos != null)
        {
            for (int i = 0; i < ParticleInfos.Length; i++)
            {
                ParticleSystem particle = ParticleInfos[i].ps;

                if (particle != null)
                {
                    // Emission is switched off together with Stop; PlayParticles switches it back
                    // on.
                    ParticleInfos[i].psemit.enabled = false;
                    particle.Stop();
                }
            }
        }
    }

    public void PlayParticles()
    {
        if (ParticleInfos != null)
        {
            for (int i = 0; i < ParticleInfos.Length; i++)
            {
                ParticleSystem particle = ParticleInfos[i].ps;

                if (particle != null)
                {
                    // Each system is simulated for zero time before its emission is enabled and it
                    // is played.
                    particle.Simulate(0.0f);
                    ParticleInfos[i].psemit.enabled = true;
                    particle.Play();
                }
            }
        }
    }

    /// <summary>
    /// 정렬 레이어, 정렬 순서 정보를 설정합니다.  정렬 레이어는 하나의 컴포넌트에만 적용시킬 수 있습니다.
    /// </summary>
    /// <param name="sortinglayerName"></param>
    /// <param name="sortingOrder"></param>
    public void SettingSortingOrder(string sortinglayerName, int sortingOrder)
    {
        //RESPONSIVE_UI
        RsUIRenderQueueSetting renderQueueSetting = gameObject.GetComponent<RsUIRenderQueueSetting>();
        // A valid render-queue or sorting-order setting component leaves the renderers to that
        // component, and nothing is changed here.
        if (renderQueueSetting != null && renderQueueSetting.IsValid) return;

        RsUISortingOrderSetting sortingOrderSetting = gameObject.GetComponent<RsUISortingOrderSetting>();
        if (sortingOrderSetting != null && sortingOrderSetting.IsValid) return;

        for (int i = 0; i < MyRenderers.Length; i++)
        {
            MyRenderers[i].sortingLayerName = sortinglayerName;
            MyRenderers[i].sortingOrder = sortingOrder;
        }
    }
}
