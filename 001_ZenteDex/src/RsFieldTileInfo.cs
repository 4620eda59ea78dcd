/*
 * Holds one map tile's status flags and corner positions. It answers whether characters, field
 * objects or farm collection may use the tile, and whether an item with given placement options
 * may be put on it. Only Status is serialized; the area and object statuses, the coordinate and
 * the corners are runtime data, filled by SettingRectPos and by callers that set StatusByArea and
 * StatusByObject. Every check merges these statuses with the static masks declared here and
 * rejects out-of-range tiles first.
 */
using UnityEngine;
using System;

/// <summary>
/// 타일 정보.
/// </summary>
[Serializable]
public class RsFieldTileInfo
{
	/// <summary>
	/// Runtime flags for areas such as rooms, walls, doors, stairs and zones; they are not
	/// serialized, so they must be set again after loading.
	/// </summary>
	[NonSerialized]
	public eRsTileStatus StatusByArea;
	/// <summary>
	/// Runtime occupancy flags from placed objects; the checks test them against
	/// checkFieldObjectPlace, Carpet and the wall bits.
	/// </summary>
	[NonSerialized]
	public eRsTileStatus StatusByObject;

	public eRsTileStatus Status = eRsTileStatus.Walkable;

    [NonSerialized]
	public TileCoord coordinate = new TileCoord ();
	[NonSerialized]
	public Vector3[] RectPosUseZ = new Vector3[4];
	[NonSerialized]
	public Vector3[] RectPosUnUseZ = new Vector3[4];

	/// <summary>
	/// Gives both corner arrays four zero corners, so position can be read before SettingRectPos
	/// runs.
	/// </summary>
	public RsFieldTileInfo ()
	{
		RectPosUseZ = new Vector3[4];
		RectPosUseZ [0] = Vector3.zero;
		RectPosUseZ [1] = Vector3.zero;
		RectPosUseZ [2] = Vector3.zero;
		RectPosUseZ [3] = Vector3.zero;

		RectPosUnUseZ = new Vector3[4];
		RectPosUnUseZ [0] = Vector3.zero;
		RectPosUnUseZ [1] = Vector3.zero;
		RectPosUnUseZ [2] = Vector3.zero;
		RectPosUnUseZ [3] = Vector3.zero;
	}


	public static eRsTileStatus checkOutOf = eRsTileStatus.OutOfLimit | eRsTileStatus.OutOfRange;
	/// <summary>
	/// Same bits as checkAreaRoom, but tested against StatusByObject to detect an object already
	/// occupying the tile's floor or walls.
	/// </summary>
	public static eRsTileStatus checkFieldObjectPlace = eRsTileStatus.RoomFloor | eRsTileStatus.RoomWallLeft | eRsTileStatus.RoomWallRight;
	public static eRsTileStatus checkAreaRoom = eRsTileStatus.RoomFloor | eRsTileStatus.RoomWallLeft | eRsTileStatus.RoomWallRight;
	public static eRsTileStatus checkAreaWall = eRsTileStatus.RoomWallLeft | eRsTileStatus.RoomWallRight;
	/// <summary>
	/// Side flags; a tile with any of these but no room flag counts as the strip just outside a
	/// room.
	/// </summary>
	public static eRsTileStatus checkAreaRoomSide = eRsTileStatus.RoomFloorSide | eRsTileStatus.RoomWallLeftSide | eRsTileStatus.RoomWallRightSide | eRsTileStatus.OutsideWall;
	public static eRsTileStatus checkAreaOther = eRsTileStatus.Mine | eRsTileStatus.UnUsable;

	public Vector3 position
	{
		// Corner 0, with z forced to the value passed to SettingRectPos.
		get { return this.RectPosUnUseZ [0]; }
	}

	public int DepthPriority
	{
		// Tiles on the same diagonal share a priority; for example (3,5) and (6,2) both give 8.
		get { return ((coordinate.x) + (coordinate.y)); }
	}

	public bool IsStatusByArea(eRsTileStatus status)
	{
		// True only when every bit of status is set, so a combined mask needs all of its flags,
		// and a zero mask is always true.
		return ((StatusByArea & status) == status);
	}

	public bool IsWalkableChar
	{
		get { return CheckWalkableChar (Status, StatusByArea, StatusByObject); }
	}

	public bool IsWalkableFieldObj
	{
		get { return CheckWalkableFieldObj (Status, StatusByArea, StatusByObject); }
	}

	public bool IsWalkable(eRsWalkableKind kind)
	{
		// Any kind other than FieldObject falls back to the character rules.
		if (kind == eRsWalkableKind.FieldObject)
			return IsWalkableFieldObj;
		else
			return IsWalkableChar;
	}

	public bool IsCollectFarmPos
	{
		get { return CheckCollectFarmPos (Status, StatusByArea, StatusByObject); }
	}

	public bool IsRoomFloor
	{
		get { return CheckRoomFloor (Status, StatusByArea, StatusByObject); }
	}

	public static bool CheckWalkableChar(eRsTileStatus statusBase, eRsTileStatus statusArea, eRsTileStatus statusObject)
	{
		// Out Of Limit
		if ((statusBase & checkOutOf) != 0)
			return false;
		if ((statusArea & checkOutOf) != 0)
			return false;
		if ((statusObject & checkOutOf) != 0)
			return false;

		// Area
		if ((statusArea & eRsTileStatus.MovableNot) != 0)
			return false;

		bool field_placeable_not = (statusObject & checkFieldObjectPlace) != 0;
	
		if((statusArea & eRsTileStatus.LockByZone) == eRsTileStatus.LockByZone)
			return false;
		
		// Door and stair tiles return true before the object-occupancy and wall checks, so
		// characters can walk on them even when something occupies them.
		if ((statusArea & eRsTileStatus.Door) == eRsTileStatus.Door)
			return true;
		
		if ((statusArea & eRsTileStatus.Stair) == eRsTileStatus.Stair)
			return true;
		
		if(field_placeable_not)
			return false;
		
		if((statusArea & checkAreaWall) != 0)
			return false;
		
		// Blocks the strip outside a room, meaning side flags with no room flag; a side tile that
		// is also a room tile continues.
		if((statusArea & checkAreaRoom) == 0 && (statusArea & checkAreaRoomSide) != 0)
			return false;
		
		if((statusArea & checkAreaOther) != 0)
			return false;
		// All Walkable bits must be present in the base status.
		return (statusBase & (eRsTileStatus.Walkable)) == eRsTileStatus.Walkable;
	}

	public static bool CheckWalkableFieldObj(eRsTileStatus statusBase, eRsTileStatus statusArea, eRsTileStatus statusObject)
	{
		// Out Of Limit
		if ((statusBase & checkOutOf) != 0)
			return false;
		if ((statusArea & checkOutOf) != 0)
			return false;
		if ((statusObject & checkOutOf) != 0)
			return false;

		// Area
		if ((statusArea & eRsTileStatus.MovableNot) != 0)
			return false;

		bool field_placeable_not = (statusObject & checkFieldObjectPlace) != 0;

		if((statusArea & eRsTileStatus.LockByZone) == eRsTileStatus.LockByZone)
			return false;
		
		// Unlike characters, field objects may not enter doors or stairs. The lines below also
		// block any room or room-side tile, so field objects move only outside rooms.
		if ((statusArea & eRsTileStatus.Door) == eRsTileStatus.Door)
			return false;
		
		if ((statusArea & eRsTileStatus.Stair) == eRsTileStatus.Stair)
			return false;
		
		if(field_placeable_not)
			return false;
		
		if((statusArea & checkAreaRoom) != 0)
			return false;
		
		if((statusArea & checkAreaRoomSide) != 0)
			return false;
	
		if((statusArea & checkAreaOther) != 0)
			return false;
		
		return (statusBase & (eRsTileStatus.Walkable)) == eRsTileStatus.Walkable;
	}

	public static bool CheckCollectFarmPos(eRsTileStatus statusBase, eRsTileStatus statusArea, eRsTileStatus statusObject)
	{
		// Out Of Limit
		if ((statusBase & checkOutOf) != 0)
			return false;
		if ((statusArea & checkOutOf) != 0)
			return false;
		if ((statusObject & checkOutOf) != 0)
			return false;

		// Area
		if ((statusArea & eRsTileStatus.MovableNot) != 0)
			return false;

		// Adds a PlaceableNot test that the walk checks lack, but skips the door, stair, lock and
		// Mine/UnUsable tests.
		if ((statusArea & eRsTileStatus.PlaceableNot) != 0)
			return false;

		if ((statusObject & checkFieldObjectPlace) != 0)
			return false;

		if((statusArea & checkAreaRoom) != 0)
			return false;

		if((statusArea & checkAreaRoomSide) != 0)
			return false;

		return (statusBase & (eRsTileStatus.Walkable)) == eRsTileStatus.Walkable;
	}

	public static bool CheckRoomFloor(eRsTileStatus statusBase, eRsTileStatus statusArea, eRsTileStatus statusObject)
	{
		// Out Of Limit
		if ((statusBase & checkOutOf) != 0)
			return false;
		if ((statusArea & checkOutOf) != 0)
			return false;
		if ((statusObject & checkOutOf) != 0)
			return false;

		// Area
		if ((statusArea & eRsTileStatus.MovableNot) != 0)
			return false;

		// The RoomFloor bit itself is never tested; any in-range, movable, walkable tile that is
		// not a stair passes.
		if ((statusArea & eRsTileStatus.Stair) != 0)
			return false;

		return (statusBase & (eRsTileStatus.Walkable)) == eRsTileStatus.Walkable;
	}

	public void SettingRectPos (int coordx, int coordy, float x1, float y1, float x2, float y2, Matrix4x4 localToWorld, float forceZValue)
	{
		coordinate.x = coordx;
		coordinate.y = coordy;

		// Corners (x1,y1), (x1,y2), (x2,y2), (x2,y1) go through the local-to-world matrix, so the
		// array walks around the rectangle in order.
		RectPosUseZ [0] = localToWorld.MultiplyPoint (new Vector3 (x1, y1, 0));
		RectPosUseZ [1] = localToWorld.MultiplyPoint (new Vector3 (x1, y2, 0));
		RectPosUseZ [2] = localToWorld.MultiplyPoint (new Vector3 (x2, y2, 0));
		RectPosUseZ [3] = localToWorld.MultiplyPoint (new Vector3 (x2, y1, 0));

		// Vector3 is a struct, so these copies can take forceZValue without altering the
		// world-space corners.
		RectPosUnUseZ [0] = RectPosUseZ [0];
		RectPosUnUseZ [1] = RectPosUseZ [1];
		RectPosUnUseZ [2] = RectPosUseZ [2];
		RectPosUnUseZ [3] = RectPosUseZ [3];

		RectPosUnUseZ [0].z = forceZValue;
		RectPosUnUseZ [1].z = forceZValue;
		RectPosUnUseZ [2].z = forceZValue;
		RectPosUnUseZ [3].z = forceZValue;
	}

	public bool IsCheckPlaceOption (eRsPlaceOption placeOption, TileCoord.eWallKind wallKind, bool withStatusByObject)
	{
		// Base and area flags are merged; StatusByObject is consulted only when withStatusByObject
		// is true.
		eRsTileStatus totalTileStatus = (Status | StatusByArea);

		if (withStatusByObject) {
			bool carpetKind = ((placeOption & eRsPlaceOption.IsCarpet) == eRsPlaceOption.IsCarpet);
			if (wallKind == TileCoord.eWallKind.None) {
				// Carpets conflict only with another carpet, while other floor items conflict with
				// any floor or wall occupancy; wall items check only their own side.
				if (carpetKind) {
					if ((StatusByObject & eRsTileStatus.Carpet) == eRsTileStatus.Carpet)
						return false;
				} else {
					if ((StatusByObject & checkFieldObjectPlace) != 0)
						return false;
				}
			} else if (wallKind == TileCoord.eWallKind.Left) {
				if ((StatusByObject & eRsTileStatus.RoomWallLeft) == eRsTileStatus.RoomWallLeft)
					return false;
			} else {
				// Right and any wall kind other than None or Left test the right wall bit.
				if ((StatusByObject & eRsTileStatus.RoomWallRight) == eRsTileStatus.RoomWallRight)
					return false;
			}
		}

		// Wall-mounted branch: it returns true only when the tile carries a left or right wall
		// bit, so a plain floor tile falls through to the final false.
		if ((placeOption & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall) {
			if ((totalTileStatus & eRsTileStatus.OutOfLimit) == eRsTileStatus.OutOfLimit)
				return false;
			if ((totalTileStatus & eRsTileStatus.OutOfRange) == eRsTileStatus.OutOfRange)
				return false;
			if ((totalTileStatus & (eRsTileStatus.Walkable)) != (eRsTileStatus.Walkable))
				return false;
			if ((totalTileStatus & eRsTileStatus.PlaceableNot) == eRsTileStatus.PlaceableNot)
				return false;
			if ((totalTileStatus & checkAreaRoom) == 0 && (totalTileStatus & checkAreaRoomSide) != 0)
				return false;

			// With wallKind None, either wall side is accepted.
			if (wallKind != TileCoord.eWallKind.None) {
				if (wallKind == TileCoord.eWallKind.Left) {
					if ((totalTileStatus & eRsTileStatus.RoomWallLeft) != eRsTileStatus.RoomWallLeft)
						return false;
				} else if (wallKind == TileCoord.eWallKind.Right) {
					if ((totalTileStatus & eRsTileStatus.RoomWallRight) != eRsTileStatus.RoomWallRight)
						return false;
				}
			}

			if ((totalTileStatus & eRsTileStatus.UnUsable) == eRsTileStatus.UnUsable)
				return false;
			if((totalTileStatus & eRsTileStatus.LockByZone) == eRsTileStatus.LockByZone)
				return false;
			
			if ((totalTileStatus & eRsTileStatus.Door) == eRsTileStatus.Door)
				return false;
			
			// A stair tile accepts only items whose options include IsStair.
			bool withStair = ((placeOption & eRsPlaceOption.IsStair) == eRsPlaceOption.IsStair);
			if ((totalTileStatus & eRsTileStatus.Stair) == eRsTileStatus.Stair) {
				if (withStair == false) {
					return false;
				}
			}

			if ((totalTileStatus & eRsTileStatus.RoomWallLeft) == eRsTileStatus.RoomWallLeft) {
				if ((placeOption & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall)
					return true;
			}

			if ((totalTileStatus & eRsTileStatus.RoomWallRight) == eRsTileStatus.RoomWallRight) {
				if ((placeOption & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall)
					return true;
			}
		} else {
			if ((totalTileStatus & eRsTileStatus.OutOfLimit) == eRsTileStatus.OutOfLimit)
				return false;
			if ((totalTileStatus & eRsTileStatus.OutOfRange) == eRsTileStatus.OutOfRange)
				return false;

			if ((totalTileStatus & eRsTileStatus.UnUsable) == eRsTileStatus.UnUsable)
				return false;
			if((totalTileStatus & eRsTileStatus.RoomWallRight) == eRsTileStatus.RoomWallRight)
				return false;
			if((totalTileStatus & eRsTileStatus.RoomWallLeft) == eRsTileStatus.RoomWallLeft)
				return false;
			
			if ((totalTileStatus & (eRsTileStatus.Walkable)) != (eRsTileStatus.Walkable))
				return false;
			if ((totalTileStatus & eRsTileStatus.PlaceableNot) == eRsTileStatus.PlaceableNot)
				return false;
			if ((totalTileStatus & checkAreaRoom) == 0 && (totalTileStatus & checkAreaRoomSide) != 0) {
				return false;
			}
			
			if ((totalTileStatus & eRsTileStatus.Door) == eRsTileStatus.Door)
				return false;
			
			bool withStair = ((placeOption & eRsPlaceOption.IsStair) == eRsPlaceOption.IsStair);
			if ((totalTileStatus & eRsTileStatus.Stair) == eRsTileStatus.Stair) {
				if (withStair == false) {
					return false;
				}
			}

			// Zone locks block floor items only in play mode, so editor placement ignores them.
			if (Application.isPlaying) {
				if((totalTileStatus & eRsTileStatus.LockByZone) == eRsTileStatus.LockByZone)
					return false;
			}

			bool roomFloor = ((totalTileStatus & eRsTileStatus.RoomFloor) == eRsTileStatus.RoomFloor);
			bool fishery = ((totalTileStatus & eRsTileStatus.Fishery) == eRsTileStatus.Fishery);
			bool beach = ((totalTileStatus & eRsTileStatus.Beach) == eRsTileStatus.Beach);
			bool forest = ((totalTileStatus & eRsTileStatus.Forest) == eRsTileStatus.Forest);

			// Forest is not excluded, so a forest tile without room, fishery or beach bits matches
			// both IsGround and IsForest.
			bool ground = !roomFloor && !fishery && !beach;

			if (roomFloor && (placeOption & eRsPlaceOption.IsFloor) == eRsPlaceOption.IsFloor)
				return true;
			if (ground && (placeOption & eRsPlaceOption.IsGround) == eRsPlaceOption.IsGround)
				return true;
			if (beach && (placeOption & eRsPlaceOption.IsBeach) == eRsPlaceOption.IsBeach)
				return true;
			if (forest && (placeOption & eRsPlaceOption.IsForest) == eRsPlaceOption.IsForest)
				return true;
			if (fishery && (placeOption & eRsPlaceOption.IsFishery) == eRsPlaceOption.IsFishery)
				return true;
			return false;
		}

		return false;
	}

	/// <summary>
	/// Ignores StatusByObject and the room and side flags, but always refuses doors and stairs,
	/// whatever the placement options.
	/// </summary>
	public bool IsCheckExportPlaceable() {
		eRsTileStatus totalTileStatus = (Status | StatusByArea);

		if ((totalTileStatus & eRsTileStatus.OutOfLimit) == eRsTileStatus.OutOfLimit)
			return false;
		if ((totalTileStatus & eRsTileStatus.OutOfRange) == eRsTileStatus.OutOfRange)
			return false;
		if ((totalTileStatus & (eRsTileStatus.Walkable)) != (eRsTileStatus.Walkable))
			return false;
		if ((totalTileStatus & eRsTileStatus.PlaceableNot) == eRsTileStatus.PlaceableNot)
			return false;
		if ((totalTileStatus & eRsTileStatus.UnUsable) == eRsTileStatus.UnUsable)
			return false;
		if ((totalTileStatus & eRsTileStatus.Door) == eRsTileStatus.Door)
			return false;
		if ((totalTileStatus & eRsTileStatus.Stair) == eRsTileStatus.Stair)
			return false;

		return true;
	}

}
