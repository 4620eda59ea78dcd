/*
 * Plays background music through one AudioSource per RsBGMPlay object, fading its volume in and
 * out every frame. All instances share a static list: Play copies a randomly chosen template clip
 * onto its own source and sets the other Playing tracks to Stopping or Waiting, depending on which
 * of them loop. Setting CurrentStatus starts the matching fade, and Update advances it. When a
 * fade ends, Update checks whether another track has taken over or a Waiting track should resume.
 * A one-shot track that has finished wakes a Waiting track and removes itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RsBGMPlay : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so with several players alive Get returns the one created last.
    /// </summary>
    private static RsBGMPlay instance = null;
    public static RsBGMPlay Get
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Templates only: Play picks one at random and copies its clip and volume onto this object's
    /// own AudioSource. This class never plays the templates themselves.
    /// </summary>
    public List<AudioSource> AudioSourceList = new List<AudioSource>();
    public bool IsPlayOnAwake = true;
    public bool IsDontDestroyOnLoad = true;
    public bool IsLoop = true;

    /// <summary>
    /// Shared by every instance. Awake adds to it, the Remove status takes items out, and Play and
    /// Update scan it to hand playback between tracks.
    /// </summary>
    private static List<RsBGMPlay> CurrentPlayList = new List<RsBGMPlay>();
    private float m_startVolume = 0.0f;
    private float m_currentVolume = 0.0f;
    /// <summary>
    /// Fade-in target, taken from the chosen template's volume in Play.
    /// </summary>
    private float m_maxVolume = 1.0f;
    private float m_endVolume = 1.0f;
    public float m_fadeInSeconds = 1.0f;
    public float m_fadeOutSeconds = 1.0f;
    private float m_elapsedSeconds = 0.0f;
    protected AudioSource currentSource = null;
    protected bool IsFadeMode = false;
    protected bool IsPauseMode = false;

    public enum eStatus
    {
        None,
        Playing,
        Waiting,
        Stopping,
        Remove,
    }
    private eStatus
        mCurrentStatus = eStatus.None;
    public eStatus CurrentStatus
    {
        get
        {
            return this.mCurrentStatus;
        }
        set
        {
            // Side effects run only on a real change. Assigning Playing to a track that is already
            // Playing neither restarts the source nor resets the fade.
            if (this.mCurrentStatus != value)
            {
                this.mCurrentStatus = value;

                switch (this.CurrentStatus)
                {
                    case eStatus.Playing:
                        {
                            // The fade starts from the current volume rather than zero, so a track
                            // caught mid fade-out rises back smoothly to m_maxVolume.
                            this.m_startVolume = this.m_currentVolume;
                            this.m_endVolume = this.m_maxVolume;
                            this.m_elapsedSeconds = 0.0f;

                            if (this.currentSource != null)
                            {
                                this.currentSource.volume = this.m_currentVolume;
                                this.currentSource.enabled = true;
                                this.currentSource.Play();
                            }

                            this.IsFadeMode = true;
                        }
                        break;
                    case eStatus.Stopping:
                        {
                            // Stopping and Waiting fade the same way. They differ only once the
                            // fade ends: Update turns a Stopping track into Remove after another
                            // track takes over, while a Waiting track stays in the list to be
                            // resumed later through Play.
                            this.m_startVolume = this.m_currentVolume;
                            this.m_endVolume = 0.0f;
                            this.m_elapsedSeconds = 0.0f;
                            this.IsFadeMode = true;
                        }
                        break;
                    case eStatus.Waiting:
                        {
                            this.m_startVolume = this.m_currentVolume;
                            this.m_endVolume = 0.0f;
                            this.m_elapsedSeconds = 0.0f;
                            this.IsFadeMode = true;
                        }
                        break;
                    case eStatus.Remove:
                        {
                            // Leaves the shared list before its GameObject is destroyed, so later
                            // scans of CurrentPlayList no longer see it.
                            if (CurrentPlayList.Contains(this) == true)
                            {
                                CurrentPlayList.Remove(this);
                            }
                            GameObject.DestroyObject(this.gameObject);
                        }
                        break;
                }
            }
        }
    }

    void OnDestory()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    void OnApplicationQuit()
    {
        if (this.currentSource != null)
        {
            this.currentSource.Stop();
        }
        if (instance == this)
        {
            instance = null;
        }
    }
    void OnApplicationPause(bool paused)
    {
        if (this.currentSource != null)
        {
            if (this.CurrentStatus != eStatus.Remove && this.currentSource != null)
            {
                // While paused, isPlaying reads false. IsPauseMode makes Update return early, so
                // the no-loop branch does not mistake the pause for the end of a one-shot track
                // and remove it. UnPause runs only if this code did the pausing.
                if (paused == true && this.currentSource.isPlaying == true)
                {
                    this.IsPauseMode = true;
                    this.currentSource.Pause();
                    RsDebug.LogWarning(eRsDebug.ByDraretix,  "RsBGMPlay.Pause [ this.name = {0} ]", this.name);

                }
                else if (paused == false && this.IsPauseMode == true)
                {
                    this.IsPauseMode = false;
                    this.currentSource.UnPause();
                    RsDebug.LogWarning(eRsDebug.ByDraretix, "RsBGMPlay.UnPause [ this.name = {0} ]", this.name);
                }
            }
        }
    }
    void Awake()
    {
        instance = this;

        this.currentSource = this.gameObject.GetComponent<AudioSource>();
        if (this.currentSource == null)
        {
            this.currentSource = this.gameObject.AddComponent<AudioSource>();
        }
        // The source stays silent and disabled until Play gives it a clip. Entering the Playing
        // status is what enables and starts it.
        this.currentSource.clip = null;
        this.currentSource.enabled = false;
        this.currentSource.Stop();


        CurrentPlayList.Add(this);

        if (this.IsDontDestroyOnLoad == true)
        {
            GameObject.DontDestroyOnLoad(this.gameObject);
        }
    }
    public void Play()
    {

        // With the BGM option off, nothing changes: the status, the clip and the other tracks all
        // stay as they are.
        if (RsGlobalLocalDBMgr.Get.GameOption.Sound_BGM_ON == false)
            return;

        if (this.currentSource == null)
            return;

        if (this.AudioSourceList.Count > 0)
        {
            int numberIndex = 0;
            // A null template at the drawn index makes the whole call a no-op.
            numberIndex = ZenteDex.Network.RsNetRandom.CreateRandomNumber(0, this.AudioSourceList.Count);
            AudioSource audioSource = this.AudioSourceList[numberIndex];
            if (audioSource != null)
            {
                this.m_maxVolume = audioSource.volume;
                this.currentSource.clip = audioSource.clip;
                this.currentSource.loop = this.IsLoop;
                // Set before the loop below, so this track is already Playing while the others are
                // demoted. The item != this check keeps it from demoting itself.
                this.CurrentStatus = eStatus.Playing;

                foreach (RsBGMPlay item in CurrentPlayList)
                {
                    if (item != this && item.CurrentStatus == eStatus.Playing)
                    {
                        // A new looping track stops every other Playing track. A new one-shot
                        // parks looping tracks as Waiting so they can resume after it, and stops
                        // other one-shots.
                        if (this.IsLoop == true)
                        {
                            item.CurrentStatus = eStatus.Stopping;
                        }
                        else
                        {
                            if (item.IsLoop == true)
                            {
                                item.CurrentStatus = eStatus.Waiting;
                            }
                            else
                            {
                                item.CurrentStatus = eStatus.Stopping;
                            }
                        }
                    }
                }
            }
        }
    }
    void Start()
    {
        if (this.IsPlayOnAwake == true)
        {
            this.Play();
        }
    }
    void Update()
    {
        if (this.currentSource == null)
        {
            return;
        }

        if (this.IsPauseMode == true)
            return;

        float interpolationValue = 0.0f;
        float interpolationFadeSeconds = 1.0f;

        if (this.CurrentStatus == eStatus.Playing)
        {
            interpolationFadeSeconds = this.m_fadeInSeconds;
        }
        else if (this.CurrentStatus == eStatus.Waiting ||
                 this.CurrentStatus == eStatus.Stopping)
        {
            interpolationFadeSeconds = this.m_fadeOutSeconds;
        }

        if (this.IsFadeMode == true)
        {
            // Example: fading in from 0 to m_maxVolume 0.8 over m_fadeInSeconds 2. After 1 second
            // elapsed the fraction is 0.5 and the volume 0.4. Clamp01 then holds the volume at 0.8
            // once elapsed passes 2.
            this.m_elapsedSeconds += RealTime.deltaTime;
            if (interpolationFadeSeconds > 0.0f)
            {
                interpolationValue = this.m_elapsedSeconds / interpolationFadeSeconds;
            }
            else
            {
                // With a zero fade time, the fraction is 1 at once.
                interpolationValue = 1.0f;
            }
            interpolationValue = Mathf.Clamp01(interpolationValue);


            this.m_currentVolume = Mathf.Lerp(this.m_startVolume, this.m_endVolume, interpolationValue);
            this.currentSource.volume = this.m_currentVolume;

            // The volume is already at its end value by now. This block only ends the fade and
            // decides whether another track takes over.
            if (this.m_elapsedSeconds > interpolationFadeSeconds)
            {
                this.IsFadeMode = false;

                bool isChangeOtherBGM = false;
                /////////////////////////////////////////////
                // 반복이 켜져있는 BGM이 있는지 확인한다.
                bool isFindLoopingBGM = false;
                foreach (RsBGMPlay item in CurrentPlayList)
                {
                    // Any other looping track still Playing counts as a takeover, whatever this
                    // track's own status is.
                    if (item != this && item.CurrentStatus == eStatus.Playing && item.IsLoop == true)
                    {
                        isFindLoopingBGM = true;
                        isChangeOtherBGM = true;
                        break;
                    }
                }

                // Only a track that has faded out (Waiting or Stopping) hands playback to the
                // first Waiting track. A track that has just finished fading in does not.
                if (isFindLoopingBGM == false && this.CurrentStatus != eStatus.Playing)
                {
                    // BGM에 대한 처리를 한다.
                    foreach (RsBGMPlay item in CurrentPlayList)
                    {
                        if (item != this && item.CurrentStatus == eStatus.Waiting)
                        {
                            item.Play();
                            isChangeOtherBGM = true;
                            break;
                        }
                    }
                }

                //////////////////////////////////////////////////////

                if (isChangeOtherBGM == true)
                {
                    // The source is switched off only after a takeover. Without one, the faded
                    // track stays enabled at its end volume.
                    this.currentSource.enabled = false;
                    this.currentSource.Stop();

                    if (this.CurrentStatus == eStatus.Stopping)
                    {
                        // Assigned after both loops over CurrentPlayList have ended, because
                        // Remove takes this track out of that list.
                        this.CurrentStatus = eStatus.Remove;
                    }
                }
            }
        }
        else
        {
            // 노루프 처리
            if (this.CurrentStatus == RsBGMPlay.eStatus.Playing && this.IsLoop == false && this.currentSource.isPlaying == false)
            {
                // 마지막에 처리해줌.
                foreach (RsBGMPlay item in CurrentPlayList)
                {
                    // A one-shot whose clip has finished, with its fade-in already over, wakes the
                    // first Waiting track. Play then fades that track back in from its faded-out
                    // volume.
                    if (item != this && item.CurrentStatus == eStatus.Waiting)
                    {
                        item.Play();
                        break;
                    }
                }
                // Assigned after the loop because Remove edits CurrentPlayList, which the loop is
                // enumerating.
                this.CurrentStatus = eStatus.Remove;
            }
        }
    }

    public void StopBGM()
    {
        if (this.currentSource == null)
        {
            return;
        }
        // The source stops at once, so the Stopping fade that follows only lowers the stored
        // volume. Whether the track is then removed depends on the fade-end rules in Update.
        this.currentSource.Stop();
        this.CurrentStatus = eStatus.Stopping;
    }

}
