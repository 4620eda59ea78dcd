/*
 * RsSoundPlay spawns its soundPrefab through RsSoundMgr when it starts or is respawned from a
 * pool. It keeps a handle only to a looping sound and despawns that sound when the object is
 * itself despawned. FMSoundOption holds two static sound flags.
 */
using UnityEngine;

using PathologicalGames;  //SpawnPool 사용

public static class FMSoundOption
{
    public static bool IsEffectSound = true;
    public static bool IsBGMSound = true;
}


/// <summary>
/// pooling처리된 효과음 관리
/// </summary>
public class RsSoundPlay : MonoBehaviour
{
    public AudioSource soundPrefab = null;
    protected AudioSource soundInst = null;

    void Start()
    {
        Play();
    }

    void OnSpawned()
    {
        Play();
    }

    void OnDespawned()
    {
        //play 루핑시키면 못끄니까 강제로 stop
        if (null != soundInst)
        {
            RsSoundMgr.Get.Stop(soundInst.transform);
            soundInst = null;
        }
    }

    void Play()
    {
        // While a looping instance is held, repeated Start or OnSpawned calls do not spawn a
        // second copy.
        if (null != soundPrefab && soundInst == null)
        {
            soundInst = RsSoundMgr.Get.Play(soundPrefab, transform.position, transform.rotation);
            // A one-shot is not tracked, since it ends on its own; only a looping one is kept, so
            // OnDespawned can stop it.
            if (soundInst.loop == false)
            {
                soundInst = null;
            }
        }
    }
}
