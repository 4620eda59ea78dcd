/*
 * Picks the Korean or English clip for the current language and assigns it to this object's
 * AudioSource at Awake; any language other than Kor gets the English clip.
 */
using UnityEngine;
using ZenteDex.GameData;

[ExecuteInEditMode]
public class RsLanguageSoundControl : MonoBehaviour
{

    public AudioClip sound_Kor;
    public AudioClip sound_Eng;

    void Awake()
    {
        AudioSource source = this.gameObject.GetComponent<AudioSource>();
        if (source != null)
        {
            source.clip = GetAudioClip(RsLanguage.CurrentLanguage);
            RemoveUnUsedAudioClip(source.clip);
        }

    }

    public AudioClip GetAudioClip(RsLanguage.eDefine define)
    {
        switch (RsLanguage.CurrentLanguage)
        {
            case RsLanguage.eDefine.Kor:
                return sound_Kor;
        }
        return sound_Eng;
    }

    /// <summary>
    /// Only in play mode, so running in the editor never clears the serialized clip fields; in play
    /// mode the unused clip reference is dropped.
    /// </summary>
    private void RemoveUnUsedAudioClip(AudioClip selectedClip)
    {
        if (Application.isPlaying)
        {
            if (sound_Kor != selectedClip)
                sound_Kor = null;
            if (sound_Eng != selectedClip)
                sound_Eng = null;
        }
    }
}
