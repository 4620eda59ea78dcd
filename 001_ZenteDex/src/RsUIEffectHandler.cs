/*
 * Exposes spawn, despawn, enable and disable of one serialized UI effect as parameterless methods
 * that UI events can call. OnInspectorGUI draws a button that spawns it.
 */
using UnityEngine;

// gui 이펙트를 사용해서 만들 수 있도록 한 클래스
public class RsUIEffectHandler : MonoBehaviour
{
    public RsUIEffectAttachInfo effectInfo = new RsUIEffectAttachInfo();

    public void Effect_Spawn()
    {
        effectInfo.Spawn();
    }

    public void Effect_Despawn()
    {
        effectInfo.Despawn();
    }

    public void Effect_Enable()
    {
        effectInfo.Enable();
    }

    public void Effect_Disable()
    {
        effectInfo.Disable();
    }

    public void OnInspectorGUI()
    {
        if (GUILayout.Button("Effect_Spawn"))
        {
            Effect_Spawn();
        }
    }
}
