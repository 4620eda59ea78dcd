/*
 * Lazily created, scene-persistent manager that plays effect sounds by spawning AudioSource
 * instances from a SpawnPool attached to its own GameObject. The Play overloads check the effects
 * option first; the prefab overloads then hand back the given source unspawned, and the name
 * overload returns null. Stop and StopFXSounds return instances to the pool.
 */
using UnityEngine;

using PathologicalGames;  //SpawnPool 사용

/// <summary>
/// Pooling처리를 통한 SoundMgr
/// </summary>
public class RsSoundMgr : RsMonoSingleton
{
    static private RsSoundMgr m_Instance = null;
    static public RsSoundMgr Get
    {
        get
        {
            // Creates the manager only while playing and before OnApplicationQuit. A prefab found
            // through RsUtil.ResourcesLoad is cloned; otherwise a bare GameObject gets the
            // component. Either way the object survives scene loads.
            if (m_Instance == null && Application.isPlaying == true && m_IsAllowMake == true)
            {
                GameObject targetObj = RsUtil.ResourcesLoad("Singleton/RsSoundMgr", eBundleNameType.Singleton_SoundMgr) as GameObject;

                if (targetObj == null)
                {
                    targetObj = new GameObject();
                    targetObj.name = "RsSoundMgr";
                    targetObj.AddComponent<RsSoundMgr>();

                    m_Instance = targetObj.GetComponent<RsSoundMgr>();
                    DontDestroyOnLoad(targetObj);
                }
                else
                {
                    GameObject t = (GameObject)MonoBehaviour.Instantiate(targetObj);
                    m_Instance = t.GetComponent<RsSoundMgr>();
                    DontDestroyOnLoad(t);
                }

            }

            return m_Instance;
        }
    }

    public static bool IsInstancing
    {
        get
        {
            // Lets callers check for the manager without triggering creation through Get.
            return (m_Instance != null) ? true : false;
        }
    }
    static private bool m_IsAllowMake = true;

    protected SpawnPool Pool;

    public void OnApplicationQuit()
    {
        // After quit, Get no longer creates managers, so it returns null once this instance has
        // cleared itself.
        m_IsAllowMake = false;
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }
    public void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    void Awake()
    {
        // Awake runs during the Instantiate or AddComponent call inside Get, so the pool exists
        // before Get returns.
        Pool = this.gameObject.GetComponent<SpawnPool>();

        if (Pool == null)
        {
            Pool = this.gameObject.AddComponent<SpawnPool>();
        }
    }

    public AudioSource Play(AudioSource prefab, Vector3 pos, Quaternion rot)
    {
        // With effects off, the caller gets back the prefab itself, a non-null source that this
        // call did not spawn.
        if (RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON == false)
            return prefab;

        return Pool.Spawn(prefab, pos, rot);
    }

    public AudioSource Play(AudioSource soundSource)
    {
        if (RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON == false)
            return soundSource;

        return Pool.Spawn(soundSource);
    }

    /// <summary>
    /// parents 하부에 Prefab생성. Positionㅣ는 GameObject와 같이 이동.
    /// </summary>
    public AudioSource Play(AudioSource prefab, Transform parent)
    {
        //사운드 옵션을 체크한다.
        if (RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON == false)
            return prefab;

        return Pool.Spawn(prefab, parent);
    }

    public AudioSource Play(string prefabName)
    {
        //사운드 옵션을 체크한다.
        if (RsGlobalLocalDBMgr.Get.GameOption.Sound_FX_ON == false)
            return null;

        return Pool.SpawnAudioSource(prefabName);
    }

    public void Stop(Transform trans)
    {
        Pool.Despawn(trans);
    }


    public void PlayBGM(AudioSource prefab)
    {
        // Unlike the Play overloads, this spawns whether or not the effects option is on.
        Pool.Spawn(prefab);
    }
    public void StopFXSounds()
    {
        Pool.DespawnAll();
    }
}
