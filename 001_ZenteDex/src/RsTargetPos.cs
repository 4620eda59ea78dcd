/*
 * Keeps a static registry of target-position components grouped by kind and keyed by instance ID.
 * Each component adds itself when enabled and removes itself when disabled or destroyed.
 * GetTargetPosList therefore returns only the currently enabled components of a kind.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class RsTargetPos : MonoBehaviour
{
    public enum eKind
    {
        None,
        FarmingResultObject_Goal
    }

    protected static Dictionary<eKind, Dictionary<int, RsTargetPos>> RegistryDic = new Dictionary<eKind, Dictionary<int, RsTargetPos>>();
    public static List<RsTargetPos> msEmptyList = new List<RsTargetPos>();

    public eKind MyKind;

    void OnEnable()
    {
        Dictionary<int, RsTargetPos> targetDic = null;
        if (false == RegistryDic.TryGetValue(MyKind, out targetDic))
        {
            targetDic = new Dictionary<int, RsTargetPos>();
            RegistryDic[MyKind] = targetDic;
        }

        // Assigning by index rather than calling Add means enabling the same component again
        // overwrites its entry instead of throwing.
        targetDic[GetInstanceID()] = this;
    }

    void OnDisable()
    {
        Dictionary<int, RsTargetPos> targetDic = null;
        if (RegistryDic.TryGetValue(MyKind, out targetDic))
        {
            targetDic.Remove(GetInstanceID());
        }
    }

    void OnDestroy()
    {
        Dictionary<int, RsTargetPos> targetDic = null;
        if (RegistryDic.TryGetValue(MyKind, out targetDic))
        {
            targetDic.Remove(GetInstanceID());
        }
    }

    public static List<RsTargetPos> GetTargetPosList(eKind kind)
    {
        Dictionary<int, RsTargetPos> targetDic = null;
        if (RegistryDic.TryGetValue(kind, out targetDic))
        {
            // Returns a new list, so callers can change it without touching the registry.
            return targetDic.Values.ToList<RsTargetPos>();
        }

        // Every caller asking for an unregistered kind gets this same shared list, so anything
        // added to it would be seen by later callers.
        return msEmptyList;
    }
}
