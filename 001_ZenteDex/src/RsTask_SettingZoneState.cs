/*
 * Applies a field's saved zone states to the tile manager, places the unlocked field objects, then
 * refreshes visibility, zone-open balloons, walkability and depth. Both constructors resolve
 * unique keys into field objects up front, from a key list or from a cheat response dictionary.
 * The coroutine waits two end-of-frame yields before rebuilding walkables and depth, so those
 * steps run after the zone and object changes.
 */
using ZenteDex.GameContext;
using ZenteDex.Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsTask_SettingZoneState : RsTask_Base
{
	private CDField CurrentField;
	/// <summary>
	/// Filled only by the constructors; keys the field cannot resolve are dropped, so this may hold
	/// fewer objects than keys given.
	/// </summary>
	private List<CDFieldObject> UnLockedObjects = new List<CDFieldObject>();

	public RsTask_SettingZoneState(CDField field, List<long> unlockObjectUniqueKeyList)
	{
		CurrentField = field;

		UnLockedObjects.Clear();

		if (null != unlockObjectUniqueKeyList)
		{
			foreach (var key in unlockObjectUniqueKeyList)
			{
				var fieldObject = CurrentField.GetFieldObjectByFieldObjectUniqueKey(key);
				if (null != fieldObject)
				{
					UnLockedObjects.Add(fieldObject);
				}
			}
		}
	}

	public RsTask_SettingZoneState(CDField field, RES_CHEAT_COMMAND res)
	{
		CurrentField = field;

		UnLockedObjects.Clear();
		// A null dictionary leaves the list empty, so _DoTask places no objects but still applies
		// zone states.
		if (null != res.zoneOpenDic)
		{
			var iter = res.zoneOpenDic.GetEnumerator();

			while (iter.MoveNext())
			{
				// Entries whose list is null are skipped without error.
				var pairs = iter.Current.Value;

				if (null == pairs)
				{
					continue;
				}

				foreach (var dbfieldObject in pairs)
				{
					if (null == dbfieldObject)
					{
						continue;
					}

					var fieldObject = CurrentField.GetFieldObjectByFieldObjectUniqueKey(dbfieldObject.FieldObject_UniqueKey);
					if (null != fieldObject)
					{
						UnLockedObjects.Add(fieldObject);
					}
				}
			}
		}
	}

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		// Without the tile manager the task ends before touching any zone or object.
		if (null == RsFieldTileMgr.Get)
		{
			RsDebug.LogError(eRsDebug.Task, "RsTask_SettingZoneOpen [ FieldTileMgr is null !!!]");
			yield break;
		}

		RsFieldTileMgr CurrentTileMgr = RsFieldTileMgr.Get;
		var zoneList = CurrentField.ZoneList;
		// Every zone in the field is reapplied, not just newly opened ones.
		foreach (var zone in zoneList)
		{
			// 지역 열림 처리.
			CurrentTileMgr.SetZoneState(zone.Zone_ID, zone.ZoneState);
		}

		// 언락 오브젝트 배치.
		foreach (var fieldObject in UnLockedObjects)
		{
			ObjectManager.instance.AddFurniture(fieldObject);
		}

		// 수집물 생성 제한 확인
		ObjectManager.instance.SettingCollectFarmsVisible(CurrentField, CurrentTileMgr, true);

		CurrentTileMgr.UpdateZoneVisible();
			
		if (null != RsUIPanelFieldBalloon.Get)
		{
			RsUIPanelFieldBalloon.Get.SettingZoneOpenBalloon(CurrentTileMgr, CurrentField);
		}

		yield return new WaitForEndOfFrame(); 
		yield return new WaitForEndOfFrame(); 

		// Walkables are rebuilt last, after zones and placed objects are set.
		CurrentTileMgr.SettingPathFinder_Walkables();
		RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsTask_SettingZoneState");
	}

	public override string DebugString()
	{
		return string.Format("RsTask_SettingZoneState()");
	}
}
