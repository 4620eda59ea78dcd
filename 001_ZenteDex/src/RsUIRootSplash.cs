using UnityEngine;
using System.Collections;
using ZenteDex.GameData;

public class RsUIRootSplash : MonoBehaviour
{
    static RsUIRootSplash instance = null;
    public UITweener tweenSplahDORTELIX = null;
    public Color splashMovieBgColor = new Color(249f / 255f, 1, 0f, 1f);
    public Color splashDORTELIXBgColor = Color.white;
    public Camera cameraSplash;
    public MediaPlayerCtrl mediaPlayerCtrl = null;
    bool m_isPlaying = true;
    bool m_isLoading = true;
    bool m_error = false;

    public RsUIRootSplash Get
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        m_isPlaying = true;
        m_isLoading = true;


        mediaPlayerCtrl.OnReady = delegate()
        {
            m_isLoading = false;
            Debug.Log("load finish....");
        };

        mediaPlayerCtrl.OnVideoError += delegate(MediaPlayerCtrl.MEDIAPLAYER_ERROR err, MediaPlayerCtrl.MEDIAPLAYER_ERROR errEx)
        {
            Debug.Log(string.Format("movie player error... {0} {1}", err, errEx));
            m_isLoading = false;
            m_error = true;
        };

        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Splash;

        if (instance != null)
        {
            DestroyObject(instance.gameObject);
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        StartCoroutine(splashProcess());
    }

    IEnumerator splashProcess()
    {
#if !SKAKCLosed || UNITY_EDITOR
        if (Application.HasProLicense() == false)
#endif
        {
            yield return new WaitForSeconds(3.5f);
        }

        if (null != mediaPlayerCtrl)
        {
            while (m_isLoading) { yield return true; }

            if (!m_error)
            {
                mediaPlayerCtrl.Play();
                if (cameraSplash)
                {
                    cameraSplash.backgroundColor = splashMovieBgColor;
                }
                while (true)
                {
                    if (mediaPlayerCtrl.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.END)
                    {
                        break;
                    }
                    if (mediaPlayerCtrl.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.READY && mediaPlayerCtrl.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
                    {
                        break;
                    }
                    yield return true;
                }
            }
        }

        if (cameraSplash)
        {
            cameraSplash.backgroundColor = splashDORTELIXBgColor;
        }

        yield return new WaitForEndOfFrame();


        if (null != tweenSplahDORTELIX)
        {
            if( null != mediaPlayerCtrl )
                mediaPlayerCtrl.gameObject.SetActive(false);

            EventDelegate.Add(tweenSplahDORTELIX.onFinished, SplashFinish);
            tweenSplahDORTELIX.gameObject.SetActive(true);
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingLogin;
        }
        else
        {
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.LoadingLogin;
            SplashFinish();
        }

        
        yield return true;
    }

    void OnDestroy()
    {
        instance = null;
    }

    void SplashFinish()
    {
        m_isPlaying = false;
    }

    public static bool isSplashFinish
    {
        get
        {
            if (null == instance)
            {
                return true;
            }
            else
            {
                return !instance.m_isPlaying;
            }
        }
    }

    public static bool DestroySplash()
    {
        if (instance != null)
        {
            DestroyObject(instance.gameObject);
            return true;
        }
        return false;
    }
}
