// Stands in for Easy Movie Texture's MediaPlayerCtrl (a native movie player). There is no player
// here: a movie is ready as soon as a listener is set, and Play reports it finished (OnEnd fires).
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, PLAYING, END }
    public enum MEDIAPLAYER_ERROR { MEDIA_ERROR_UNKNOWN }

    public delegate void VideoReady();
    public delegate void VideoEnd();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

    public VideoEnd OnEnd;
    public VideoError OnVideoError;
    VideoReady onReady;
    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.READY;

    public VideoReady OnReady
    {
        get { return onReady; }
        set { onReady = value; if (value != null) value(); }
    }

    public MEDIAPLAYER_STATE GetCurrentState() { return state; }

    public void Play()
    {
        state = MEDIAPLAYER_STATE.END;
        if (OnEnd != null)
            OnEnd();
    }
}
