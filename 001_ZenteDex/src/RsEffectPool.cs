/*
 * Keeps one lazily created effect pool that wraps a SpawnPool. Get instantiates it from a
 * Resources prefab on first use in play mode and keeps it across scene loads. The Spawn_Effect
 * overloads spawn either a prefab or a name registered in the pool and make sure the result
 * carries an RsEffectControl. The enum overload maps a common-effect kind to an inspector prefab
 * and forwards it to RsEffect.Spawn.
 */
using UnityEngine;

/// <summary>
/// 이펙트 Pool, 이펙트 생성, 삭제 담당.
/// </summary>
public class RsEffectPool : RsMonoSingleton
{
    /// <summary>
    /// Cleared on application quit, so that Get logs an error instead of creating a new pool during
    /// shutdown.
    /// </summary>
    private static bool m_IsAllowMake = true;
    private static RsEffectPool m_Instance;
    public static bool IsInstancing
    {
        get { return m_Instance != null ? true : false; }
    }

    public static RsEffectPool Get
    {
        get {

            // Outside play mode no instance is created and Get returns whatever is already
            // registered.
            if (m_Instance == null && Application.isPlaying == true)
            {
                if (m_IsAllowMake == true)
                {
                    GameObject prefab = (GameObject)RsUtil.ResourcesLoad("Singleton/RsEffectPool", eBundleNameType.Singleton_EffectPool);
                    if (prefab != null)
                    {
                        GameObject obj = (GameObject)Object.Instantiate(prefab);

                        m_Instance = obj.GetComponent<RsEffectPool>();
                        GameObject.DontDestroyOnLoad(obj);
                    }
                }
                else
                {
                    RsDebug.LogError(eRsDebug.Singleton, "RsEffectPool.Get Failed [ IsAllowMake == false ]");
                }
            }

            return m_Instance;
        }
    }

    void OnApplicationQuit()
    {
        m_IsAllowMake = false;

        // The static is cleared only when this object is the registered instance, so destroying a
        // second copy leaves the real one in place.
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    protected PathologicalGames.SpawnPool Pool = null;

    // UserPath
    public GameObject HarvestRareGetEffect;

    void Awake()
    {
        // Reuses a SpawnPool already on the object, or adds one.
        Pool = gameObject.GetComponent<PathologicalGames.SpawnPool>();

        if (Pool == null)
        {
            Pool = gameObject.AddComponent<PathologicalGames.SpawnPool>();
        }
    }

    /// <summary>
    /// 이펙트 제어를 위해 이펙트 컴포넌트에 붙는 컴포넌트 입니다.
    /// </summary>
    /// <remarks>
    /// 이펙트가 Despawn될 때 컴포넌트가 유지됩니다.
    /// </remarks>
    /// <param name="prefab"></param>
    /// <param name="pos"></param>
    /// <param name="rot"></param>
    /// <returns></returns>
    public RsEffectControl Spawn_Effect(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        if (Pool != null)
        {
            Transform trans = Pool.Spawn(prefab, pos, rot);

            if (trans != null)
            {
                RsEffectControl effObj = trans.gameObject.GetComponent<RsEffectControl>();

                // The component is added and OnSpawned is called only the first time an object
                // spawns. The component stays on after a despawn, so a reused instance skips this
                // step.
                if (effObj == null)
                {
                    effObj = trans.gameObject.AddComponent<RsEffectControl>();

                    effObj.OnSpawned(Pool);
                }

                return effObj;
            }
        }

        return null;
    }

    /// <summary>
    /// 이펙트 제어를 위해 이펙트 컴포넌트에 붙는 컴포넌트 입니다.
    /// </summary>
    /// <remarks>
    /// 이펙트가 Despawn될 때 컴포넌트가 유지됩니다.
    /// </remarks>
    /// <param name="prefab"></param>
    /// <param name="pos"></param>
    /// <param name="rot"></param>
    /// <returns></returns>
    public RsEffectControl Spawn_Effect(string prefabName, Vector3 pos, Quaternion rot)
    {
        if (Pool != null)
        {
            // A name that is not registered logs an error and returns null instead of spawning.
            if (Pool.ContainsKey(prefabName))
            {
                Transform trans = Pool.Spawn(prefabName, pos, rot);

                if (trans != null)
                {
                    RsEffectControl effObj = trans.gameObject.GetComponent<RsEffectControl>();

                    if (effObj == null)
                    {
                        effObj = trans.gameObject.AddComponent<RsEffectControl>();

                        effObj.OnSpawned(Pool);
                    }

                    return effObj;
                }
            }
            else
            {
                RsDebug.LogError(eRsDebug.Editor, "RsEffectPool.Spawn_Effect [ Find Key failed. prefabName = {0} ]", prefabName);
            }
        }

        return null;
    }

    public bool IsHaveEffect(string prefabName)
    {
        if (Pool != null && Pool.ContainsKey(prefabName))
        {
            return true;
        }

        return false;
    }

    public void DeSpawn_Effect(Transform trans)
    {
        if (Pool != null)
        {
            Pool.Despawn(trans);
        }
    }

    public RsEffectControl Spawn_Effect(eRsCommonEffect kind, Vector3 pos, Quaternion rot, Vector3 scale, bool xMirror = false)
    {
        GameObject prefab = null;

        // Only HarvestRareGet is mapped; any other kind leaves the prefab null and returns null.
        switch (kind)
        {
            case eRsCommonEffect.HarvestRareGet: prefab = this.HarvestRareGetEffect; break;
        }

        if (prefab != null)
        {
            // Goes through RsEffect.Spawn, which takes the scale and mirror flag, instead of
            // spawning from this pool directly.
            return RsEffect.Spawn(prefab, pos, rot, scale, xMirror);
        }

        return null;
    }
}
