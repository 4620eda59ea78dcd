/*
 * Shows or dims a field object by zone conditions: SettingVisible checks every
 * RsFieldConditionData in ConditionList against the zone dictionary (all must pass), stores the
 * result in IsVisible, then either toggles the GameObject or tints every RsFieldDepthChecker
 * beneath it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsFieldVisible : MonoBehaviour {
	public enum eKind {
		ToggleActive,
		ColorTint,
	}

	public eKind DisplayKind;

	protected bool mIsVisible;
  public bool IsVisible {
    get { return mIsVisible; }
    set { mIsVisible = value; }
  }

	public Color ColorTrue = new Color(1f, 1f, 1f, 1f);
	public Color ColorFalse = new Color(0.5f, 0.5f, 0.5f, 1f);

	public List<RsFieldConditionData> ConditionList = new List<RsFieldConditionData>();

  public void SettingVisible(Dictionary<int, RsFieldZone> zoneDic) {
    IsVisible = IsConditionOk(zoneDic);

    switch (DisplayKind) {
    case eKind.ToggleActive:
      gameObject.SetActive(IsVisible);
      break;

    case eKind.ColorTint:
      // The true argument also collects inactive children, so hidden sprites get the tint too.
      RsFieldDepthChecker[] depthCheckers = gameObject.GetComponentsInChildren<RsFieldDepthChecker>(true);
      for (int i = 0; i < depthCheckers.Length; i++) {
        depthCheckers[i].SetSpriteVisibleColor(eVisibleColor.Field, IsVisible ? ColorTrue : ColorFalse);
      }
      break;
    }
  }

  public bool IsConditionOk(Dictionary<int, RsFieldZone> zoneDic) {
    foreach (RsFieldConditionData condition in ConditionList) {
      if (condition.IsConditionOk(zoneDic) == false) return false;
    }

    return true;
  }

  public bool IsHaveZoneIDInCondition(int zoneID) {
    foreach (RsFieldConditionData condition in ConditionList) {
      if (condition.IsHaveZoneIDInCondition(zoneID)) return true;
    }

    return false;
  }

  /// <summary>
  /// Returns a zone ID only for the simplest setup, one condition holding one zone that must be
  /// Opened; any other setup gives -1.
  /// </summary>
  public int GetUniqueZoneID() {
    if (ConditionList.Count == 1
      && ConditionList[0].ZoneStateList.Count == 1
      && ConditionList[0].ZoneStateList[0].ZoneState == eRsZoneState.Opened) {
      return ConditionList[0].ZoneStateList[0].ZoneID;
    }

    return -1;
  }

  /// <summary>
  /// Counts zone entries across all conditions, duplicates included: two conditions with 2 and 3
  /// entries give 5.
  /// </summary>
  public int ConditionZoneCount {
    get {
      int zoneCount = 0;
      foreach (RsFieldConditionData condition in ConditionList) {
        zoneCount += condition.ZoneStateList.Count;
      }

      return zoneCount;
    }
  }
}
