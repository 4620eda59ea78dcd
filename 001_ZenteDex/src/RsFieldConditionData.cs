/*
 * Serializable zone conditions: a condition passes only when every listed zone is found in the
 * given dictionary and its current state shares a flag with the required state.
 */
using UnityEngine;
using System.Collections.Generic;

//==============================================================================
[System.SerializableAttribute]
public class RsFieldConditionData {
	public List<RsFieldConditionZoneState> ZoneStateList = new List<RsFieldConditionZoneState>();

  /// <summary>
  /// An empty ZoneStateList passes, since no entry can fail.
  /// </summary>
  public bool IsConditionOk(Dictionary<int, RsFieldZone> zoneDic) {
    foreach (RsFieldConditionZoneState condition in ZoneStateList) {
      if (condition.IsConditionOk(zoneDic) == false) return false;
    }

    return true;
  }

  public bool IsHaveZoneIDInCondition(int zoneID) {
    foreach (RsFieldConditionZoneState condition in ZoneStateList) {
      if (condition.ZoneID == zoneID) return true;
    }

    return false;
  }
}

//==============================================================================
[System.SerializableAttribute]
public class RsFieldConditionZoneState {
	public int ZoneID = 0;
	public eRsZoneState ZoneState;

  public bool IsConditionOk(Dictionary<int, RsFieldZone> zoneDic) {
    RsFieldZone zone;
    if (zoneDic.TryGetValue(ZoneID, out zone)) {
      // Bitwise test: the zone passes when any flag of ZoneState is set in CurrentState, so
      // ZoneState may combine several states; a zone missing from the dictionary fails below.
      if ((zone.CurrentState & ZoneState) == 0) {
        return false;
      }

      return true;
    }

    return false;
  }
}
