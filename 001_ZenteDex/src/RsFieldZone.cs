/*
 * Per-zone component holding the zone's state and applying its default look to field objects:
 * ToggleActive shows an object only when the zone is Opened, and ColorTint picks one of two colors
 * by the same test.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsFieldZone : MonoBehaviour {
	[HideInInspector]
	public int ZoneID = 0;

	public RsFieldVisible.eKind DefaultFieldObject_VisibleKind;
	[System.NonSerialized]
	public eRsZoneState PresetState = eRsZoneState.Closed;
	public eRsZoneState CurrentState = eRsZoneState.Closed;

	public Color DefaultFieldObject_VisibleColorTrue = new Color(1f, 1f, 1f, 1f);
	public Color DefaultFieldObject_VisibleColorFalse = new Color(1f, 1f, 1f, 0.5f);

	//! 필드 오브젝트에서 사용할 에리아 리스트
	[System.NonSerialized]
	public List<RsFieldArea> MyAreaList = new List<RsFieldArea>();

	/// <summary>
	/// PresetState is not serialized, so any CurrentState set in the inspector is replaced by
	/// PresetState here.
	/// </summary>
	public void Awake() {
		CurrentState = PresetState;
	}

  public void SettingVisible(RsFieldObject fieldObject) {
    bool isOpened = (CurrentState == eRsZoneState.Opened);

    switch (DefaultFieldObject_VisibleKind) {
    case RsFieldVisible.eKind.ToggleActive:
      fieldObject.gameObject.SetActive(isOpened);
      break;

    case RsFieldVisible.eKind.ColorTint:
      fieldObject.SetSpriteVisibleColor(
        eVisibleColor.Field, isOpened ? DefaultFieldObject_VisibleColorTrue : DefaultFieldObject_VisibleColorFalse);
      break;
    }
  }

	/// <summary>
	/// Returns the first area in MyAreaList whose kind matches, or null if none does.
	/// </summary>
	public RsFieldArea GetFieldArea(eRsFieldAreaKind kind) {
		for (int i = 0; i < MyAreaList.Count; i++) {
			if (kind == MyAreaList[i].Info.AreaKind) return MyAreaList[i];
		}

		return null;
	}
}
