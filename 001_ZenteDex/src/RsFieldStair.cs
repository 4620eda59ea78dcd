/*
 * Stair field object that draws the characters standing on it between its own layers and its
 * over-layer. The register methods add and remove characters, ignoring duplicates and absent
 * entries. SetSpriteDepth then hands out consecutive sort orders from the shared depth counter in
 * this order: under-layer, stair, characters, over-layer. IsOverTileCoord decides whether a
 * character's whole footprint lies inside the stair's area.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsFieldStair : RsFieldStaticObject 
{
	protected List<RsObjectChar> OnOverCharList = new List<RsObjectChar>();

	/// <summary>
	/// Reports floor-and-stair placement only outside play mode; at runtime it reports None.
	/// </summary>
	public override eRsPlaceOption PlaceOption { get { return Application.isPlaying ? eRsPlaceOption.None : eRsPlaceOption.IsFloor | eRsPlaceOption.IsStair; } }

	public void RegisterObjectChar(RsObjectChar charobject)
	{
		if(OnOverCharList.Contains(charobject) == false)
		{
			OnOverCharList.Add(charobject);
		}
	}

	public void UnRegisterObjectChar(RsObjectChar charObject)
	{
		if(OnOverCharList.Contains(charObject))
		{
			OnOverCharList.Remove(charObject);
		}
	}

	protected override void Awake()
	{
		base.Awake ();
		// The true argument includes colliders on inactive children, so each of them gets a
		// FurnitureColliderCtrl if it lacks one.
		var colliders = this.gameObject.GetComponentsInChildren<Collider>(true);
		for(int i=0;i<colliders.Length;i++)
		{
			var furnitureColliderCtrl = colliders[i].gameObject.GetComponent<FurnitureColliderCtrl>();
			if(furnitureColliderCtrl == null)
			{
				furnitureColliderCtrl = colliders[i].gameObject.AddComponent<FurnitureColliderCtrl>();
			}
		}
	}

	public override void SetSpriteDepth (string sortinglayerName, ref int depth)
	{
		InitSortingOrderInfos ();

		for(int i=0;i<underDrawSortingOrderInfos.Length;i++)
		{
			underDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth);
		}

		for(int i=0;i<myDrawSortingOrderInfos.Length;i++)
		{
			myDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth);
		}

		// ObjectChar Layer
		if(OnOverCharList.Count == 1) {
			OnOverCharList[0].SetSpriteDepth(sortinglayerName, ref depth);
		} else if(OnOverCharList.Count > 1) {
			// Several characters are sorted in place by RsFieldDepthChecker.SortFunc before
			// numbering, so the list keeps that order; a single character skips sorting.
			OnOverCharList.Sort(RsFieldDepthChecker.SortFunc);
			foreach(var objchar in OnOverCharList) {
				objchar.SetSpriteDepth(sortinglayerName, ref depth);
			}
		}

		for(int i=0;i<overDrawSortingOrderInfos.Length;i++)
		{
			overDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth);
		}
	}

	public override bool IsOverTileCoord (RsFieldDepthChecker other)
	{
		RsObjectChar other_char = other as RsObjectChar;
		if (other_char == null)
			return false;

		var thisAreaInfo = GetMyAreaInfo();
		if(thisAreaInfo == null)
			return false;
		
		var areaInfo = other.GetMyAreaInfo();
		if(areaInfo == null)
			return false;
		
		// Quick rejection: a stair with fewer tiles than the character's area cannot contain it.
		// For example, a 2-tile stair and a 1-tile character go on to the per-tile loop, which
		// returns true only if that one tile lies inside the stair.
		if (thisAreaInfo.TileCount < areaInfo.TileCount)
		{
			return false;
		}

		var tileList = areaInfo.GetTileCoords(false, false);
		bool isOver = true;
		foreach(var tileCoord in tileList)
		{
			if(!thisAreaInfo.CheckInArea(tileCoord, false))
			{
				isOver = false;
				break;
			}
		}
		
		return isOver;
	}
}
