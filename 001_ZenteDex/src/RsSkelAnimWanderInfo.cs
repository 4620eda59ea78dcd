/*
 * Makes a field object wander on the tile grid. It builds a square of walkable tiles around a
 * centre and walks, through the path finder and the owner's _MoveByPath, to random tiles in that
 * square. Each wander round runs a random number of cycles, each with several moves and a pause.
 * For GuestbookUser objects, the round ends by walking into a different region-floor area.
 * StartWandering and StopWandering are the entry points, and IsWanderMode reports whether the loop
 * is running.
 */
using ZenteDex.Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsSkelAnimWanderInfo : MonoBehaviour
{
	public enum eMoveKind
	{
		Animal,
		GuestbookUser,
		HomeOwner
	}

	/// <summary>
	/// Each Min/Max pair below is passed to RsNetRandom to pick a value per use, and the value is
	/// re-rolled every time it is needed.
	/// </summary>
	public eMoveKind MoveKind = eMoveKind.Animal;
	public float MoveSpeed = 5f;
	public float FirstWaitSecondsMin = 1f;
	public float FirstWaitSecondsMax = 3f;
	public int WanderTileRangeMin = 10;
	public int WanderTileRangeMax = 15;
	public int MovePointCountMin = 3;
	public int MovePointCountMax = 5;
	public float MoveCompleteWaitSecondsMin = 5f;
	public float MoveCompleteWaitSecondsMax = 10f;
	public int ResettingForCompleteCountMin = 5;
	public int ResettingForCompleteCountMax = 10;
	public float ResettingWaitSecondsMin = 2f;
	public float ResettingWaitSecondsMax = 5f;

	public bool IsWanderMode { get; protected set; }
	protected RsFieldDepthTrigger OwnerObject;
	protected TileCoord SettingTileCoord = new TileCoord();
	/// <summary>
	/// Replaced wholesale by each call to SettingWanderRangeTileCoords; it can be empty when no
	/// tile in the square is walkable.
	/// </summary>
	protected TileCoord[] WalkableCoords;

	public void Awake()
	{
		OwnerObject = gameObject.GetComponent<RsFieldDepthTrigger>();
	}

	/// <summary>
	/// Returns false without starting when there is no RsFieldDepthTrigger, when the maximum range
	/// is not positive, when no walkable tiles are known, or when MoveSpeed is not positive. With
	/// setWanderRange false, it reuses the tiles from the last computation. Running coroutines are
	/// stopped before the final check, even when it then returns false.
	/// </summary>
	public bool StartWandering(bool setWanderRange)
	{
		if (OwnerObject == null || WanderTileRangeMax <= 0)
			return false;

		if (setWanderRange)
		{
			SettingWanderRangeTileCoords(OwnerObject.MyCoord);
		}

		StopAllCoroutines();

		if (WalkableCoords != null && WalkableCoords.Length > 0 && MoveSpeed > 0f)
		{
			StartCoroutine(_WanderProcess());
			return true;
		}

		return false;
	}

	/// <summary>
	/// Scans a currentMoveRange-sided square centred on findCoord. For example, range 10 around
	/// (20,30) covers x 15..24 and y 25..34, and range 11 covers x 15..25. Tiles missing from the
	/// tile manager are skipped. A tile is kept when the owner is an RsObjectChar and the tile is
	/// char-walkable, or, failing that, when the owner is an RsFieldObject and the tile is walkable
	/// for field objects.
	/// </summary>
	private void SettingWanderRangeTileCoords(TileCoord findCoord)
	{
		List<TileCoord> validCoords = new List<TileCoord>();
		int currentMoveRange = RsNetRandom.CreateRandomNumber(WanderTileRangeMin, WanderTileRangeMax);
		for (int indexY = 0; indexY < currentMoveRange; indexY += 1)
		{
			for (int indexX = 0; indexX < currentMoveRange; indexX += 1)
			{
				TileCoord checkCoord = new TileCoord(indexX + findCoord.x - (currentMoveRange / 2), indexY + findCoord.y - (currentMoveRange / 2));

				RsFieldTileInfo checkTile = RsFieldTileMgr.Get.GetTileInfo(checkCoord);
				if (checkTile != null)
				{
					if (OwnerObject is RsObjectChar && checkTile.IsWalkableChar)
					{
						validCoords.Add(checkCoord);
					}
					else if (OwnerObject is RsFieldObject && checkTile.IsWalkableFieldObj)
					{
						validCoords.Add(checkCoord);
					}
				}
			}
		}

		WalkableCoords = validCoords.ToArray();
	}

	public void StopWandering()
	{
		if (IsWanderMode)
		{
			StopAllCoroutines();
			IsWanderMode = false;
		}
	}

	/// <summary>
	/// Runs until stopped. Each round does a random number of cycles, and each cycle picks several
	/// random targets and waits afterwards. For example, 6 cycles of 4 points give 24 target picks
	/// before the reset wait and the optional move into another area.
	/// </summary>
	private IEnumerator _WanderProcess()
	{
		IsWanderMode = true;

		float firstWaitSeconds = RsNetRandom.CreateRandomSingle(FirstWaitSecondsMin, FirstWaitSecondsMax);
		if (firstWaitSeconds > 0f)
		{
			yield return new WaitForSeconds(firstWaitSeconds);
		}

		while (true)
		{
			// Mathf.Max(1, …) makes both counts at least 1, so each loop runs even when the
			// configured range gives zero or less.
			int currentCompleteCount = Mathf.Max(1, RsNetRandom.CreateRandomNumber(ResettingForCompleteCountMin, ResettingForCompleteCountMax));
			for (int completeIndex = 0; completeIndex < currentCompleteCount; completeIndex += 1)
			{
				int currentMovePointCount = Mathf.Max(1, RsNetRandom.CreateRandomNumber(MovePointCountMin, MovePointCountMax));
				for (int pointIndex = 0; pointIndex < currentMovePointCount; pointIndex += 1)
				{
					// The walkable square is rebuilt around the owner's current tile before every
					// pick, so the wander area follows the object as it moves.
					SettingWanderRangeTileCoords(OwnerObject.MyCoord);
					TileCoord targetCoord = WalkableCoords[RsNetRandom.CreateRandomNumber(0, WalkableCoords.Length)];

					if (OwnerObject.MyCoord.Equals(targetCoord) == false)
					{
						Dictionary<int, List<int>> resultPaths;
						if (RsFieldTileMgr.Get.PathFinder.FindPath(OwnerObject.MyWalkableKind, OwnerObject.MyCoord, targetCoord, out resultPaths))
						{
							// Waits for the whole path walk before picking the next target; the
							// fifth argument is true only for the last point of the cycle.
							// Unreachable or identical targets wait 1 second so the loop does not
							// spin.
							yield return StartCoroutine(OwnerObject._MoveByPath(OwnerObject.MyTileMgr, OwnerObject.SkelAnimControl, resultPaths, null, pointIndex == currentMovePointCount - 1 ? true : false, true, MoveSpeed));
							yield return null;
						}
						else
						{
							// 못찾았어ㅠ_ㅠ
							yield return new WaitForSeconds(1f);
						}
					}
					else
					{
						// 거기임 ㅡㅡ
						yield return new WaitForSeconds(1f);
					}
				}

				// MoeCompleteWaitTime
				float cycleWaitSeconds = RsNetRandom.CreateRandomSingle(MoveCompleteWaitSecondsMin, MoveCompleteWaitSecondsMax);
				// A non-positive pause still yields one frame so the infinite loop always gives
				// control back.
				if (cycleWaitSeconds > 0f)
				{
					yield return new WaitForSeconds(cycleWaitSeconds);
				}
				else
				{
					yield return null;
				}
			}

			// ResettingWaitTime
			float resettingWaitSeconds = RsNetRandom.CreateRandomSingle(ResettingWaitSecondsMin, ResettingWaitSecondsMax);
			if (resettingWaitSeconds > 0f)
			{
				yield return new WaitForSeconds(resettingWaitSeconds);
			}
			else
			{
				yield return null;
			}

			#region Resetting
			// Only GuestbookUser objects relocate: the code collects RegionFloor areas that do not
			// contain the current tile, picks one, and walks to a random walkable tile around its
			// centre. Other kinds simply start another round.
			if (MoveKind == eMoveKind.GuestbookUser)
			{
				// 다른 방문객
				var areaList = RsFieldTileMgr.Get.GetAreaList(false, eRsFieldAreaKind.RegionFloor);
				List<RsFieldArea> otherAreaList = new List<RsFieldArea>();
				foreach (var area in areaList)
				{
					if (false == area.Info.CheckInArea(OwnerObject.MyCoord))
					{
						otherAreaList.Add(area);
					}
				}

				if (otherAreaList.Count > 0 && WalkableCoords.Length > 0)
				{
					SettingWanderRangeTileCoords(otherAreaList[RsNetRandom.CreateRandomNumber(0, otherAreaList.Count)].Info.CenterCoord);
					TileCoord targetCoord = WalkableCoords[RsNetRandom.CreateRandomNumber(0, WalkableCoords.Length)];
					Dictionary<int, List<int>> resultPaths;
					if (RsFieldTileMgr.Get.PathFinder.FindPath(OwnerObject.MyWalkableKind, OwnerObject.MyCoord, targetCoord, out resultPaths))
					{
						yield return StartCoroutine(OwnerObject._MoveByPath(OwnerObject.MyTileMgr, OwnerObject.SkelAnimControl, resultPaths, null, true, true, MoveSpeed));
						yield return null;
					}
				}
			}
			#endregion
		}
	}
}
