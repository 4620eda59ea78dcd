/*
 * Rescales every child ParticleSystem when this object's world scale drifts from the scale it had
 * at Awake. Scales are reduced to one number: the lossyScale magnitude divided by the unit
 * vector's magnitude, so (2,2,2) gives 2. Each update divides the new number by the last applied
 * one and multiplies particle sizes, speeds and gravity by that ratio. A ratio near 0 or within
 * 0.0001 of 1 changes nothing.
 */
using UnityEngine;

/// <summary>
/// This script scales the parent effect according to it's lossyScale.
/// </summary>
[AddComponentMenu("LanmeRix/Effect/FMEffectScaleControl")]
public class FMEffectScaleControl : MonoBehaviour
{
    /// <summary>
    /// Collected once in Awake; particle systems added as children later are not rescaled.
    /// </summary>
    private UnityEngine.ParticleSystem[] Particles;
    Vector3 InitLossyScale = Vector3.one;
    float CurrentParticleScale = 1f;

    void Awake()
    {
        Particles = GetComponentsInChildren<ParticleSystem>();

        InitLossyScale = transform.lossyScale;

        // A uniform lossyScale of s gives s here, so a prefab placed at scale 1 starts at 1.
        CurrentParticleScale = InitLossyScale.magnitude / Vector3.one.magnitude;
    }

    void Start()
    {
        UpdateParticleScale();
    }

    void Update()
    {
        UpdateParticleScale();
    }

    void UpdateParticleScale()
    {
        if (InitLossyScale != transform.lossyScale)
        {
            float CurrentScale = transform.lossyScale.magnitude / Vector3.one.magnitude;
            // Example: CurrentParticleScale 2 and a new scale of 3 give a multiplier of 1.5, so
            // sizes and speeds grow by half again.
            float Multiplier = CurrentParticleScale > 0f ? CurrentScale / CurrentParticleScale : 0f;

            //포즈나 기타 다른 이유로 갱신되지 못하는 경우 대비.
            if (Mathf.Abs(Multiplier) <= float.Epsilon)
            {
                return;
            }

            if (Mathf.Abs(1f - Multiplier) <= 0.0001f)
            {
                return;
            }

            // Stored before scaling so the next comparison is made against the scale just applied.
            CurrentParticleScale = CurrentScale;

            foreach (UnityEngine.ParticleSystem t in Particles)
            {
                if (t.GetComponent<ParticleEmitter>() != null)
                {
                    t.GetComponent<ParticleEmitter>().minSize *= Multiplier;
                    t.GetComponent<ParticleEmitter>().maxSize *= Multiplier;
                    t.GetComponent<ParticleEmitter>().worldVelocity *= Multiplier;
                    t.GetComponent<ParticleEmitter>().localVelocity *= Multiplier;
                    t.GetComponent<ParticleEmitter>().rndVelocity *= Multiplier;
                }

                t.startSize *= Multiplier;
                t.startSpeed *= Multiplier;
                t.gravityModifier *= Multiplier;
            }
        }
    }
}
