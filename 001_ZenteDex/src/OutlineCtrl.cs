/*
 * Draws a Vectrosity outline around an item's area. DrawFloorGrid builds a hidden four-segment
 * line from the area's world corners, parents it under this object and returns it for the caller
 * to show. SetOutline redraws it when the area moves, and RemoveOutline destroys both the line
 * object and this GameObject.
 */
using System;
using ZenteDex.GameData;
using UnityEngine;
using Vectrosity;

public class OutlineCtrl : RsFieldDepthChecker
{
	public Material lineMat;

	public Color outlineColor;

	public float lineWidth;

	public GameObject outline;

	private RsFieldDepthChecker.eLayerKind layerKind = RsFieldDepthChecker.eLayerKind.EditMode_EditArea;

	private VectorLine line;

	private void Awake()
	{
		// Replaces any material assigned in the inspector.
		this.lineMat = new Material(Shader.Find("ZenteDex/tk2d/BlendVertexColor_Mask"));
	}

	public void SetActive(bool flag)
	{
		this.outline.SetActive(flag);
	}

	public override RsFieldDepthChecker.eLayerKind GetRoomLayerKind()
	{
		return this.layerKind;
	}

	public void SetLayerKind(RsFieldDepthChecker.eLayerKind kind)
	{
		this.layerKind = kind;
	}

	public override void SetSpriteDepth(string sortinglayerName, ref int depth)
	{
		// Only the layer is forced; the order stays as it was and depth is not advanced.
		if (this.line != null)
		{
			this.line.sortingLayerName = "Field";
		}
	}

	public void SetSortingOrder(int depth)
	{
		if (this.line != null)
		{
			this.line.sortingLayerName = "Field";
			// Places the line three orders below the given depth, so 100 gives 97.
			this.line.sortingOrder = depth - 3;
		}
	}

	public GameObject DrawFloorGrid(RsFieldAreaInfo areaInfo, DBC_ItemData itemData)
	{
		UnityEngine.Vector3[] areaWorldCorners = this.MyTileMgr.GetAreaWorldCorners(areaInfo.WallKind != TileCoord.eWallKind.None, areaInfo.StartCoord, areaInfo.EndCoord, 1, true);
		this.outlineColor = ObjectManager.instance.GetFlatTileOutLineColor(itemData);
		UnityEngine.Vector2[] points = new Vector2[8];
		Color[] array = new Color[4];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = this.outlineColor;
		}
		// A discrete line draws each point pair as one segment, so the eight points give the edges
		// 0-1, 1-2, 2-3 and 3-0, with one colour per segment.
		string lineName = string.Format("Outline_{0}", itemData.ItemId);
		this.line = new VectorLine(lineName, points, array, this.lineMat, this.lineWidth, LineType.Discrete);
		VectorManager.ObjectSetup(base.gameObject, this.line, Visibility.Dynamic, Brightness.None, false);
		this.line.points2[0] = areaWorldCorners[0];
		this.line.points2[1] = areaWorldCorners[1];
		this.line.points2[2] = areaWorldCorners[1];
		this.line.points2[3] = areaWorldCorners[2];
		this.line.points2[4] = areaWorldCorners[2];
		this.line.points2[5] = areaWorldCorners[3];
		this.line.points2[6] = areaWorldCorners[3];
		this.line.points2[7] = areaWorldCorners[0];
		this.line.SetColors(array);
		this.line.layer = RsGameLayer.BuildObject;
		this.line.sortingLayerName = RsSortingLayer.Field;
		this.line.sortingOrder = 1000;
		this.line.depth = 1;
		this.line.Draw();
		// Drawn and then hidden; SetActive shows it later.
		this.line.vectorObject.SetActive(false);
		this.line.vectorObject.transform.parent = base.gameObject.transform;
		this.outline = this.line.vectorObject;
		return this.outline;
	}

	public void SetOutline(RsFieldAreaInfo areaInfo)
	{
		if (this.line == null)
		{
			return;
		}
		UnityEngine.Vector3[] areaWorldCorners = this.MyTileMgr.GetAreaWorldCorners(areaInfo.WallKind != TileCoord.eWallKind.None, areaInfo.StartCoord, areaInfo.EndCoord, 1, true);
		// Redraws, with lineWidth reapplied, only when Equals reports that the stored first point
		// differs from the new first corner. Before DrawFloorGrid has run the call does nothing.
		if (!this.line.points2[0].Equals(areaWorldCorners[0]))
		{
			this.line.lineWidth = this.lineWidth;
			this.line.points2[0] = areaWorldCorners[0];
			this.line.points2[1] = areaWorldCorners[1];
			this.line.points2[2] = areaWorldCorners[1];
			this.line.points2[3] = areaWorldCorners[2];
			this.line.points2[4] = areaWorldCorners[2];
			this.line.points2[5] = areaWorldCorners[3];
			this.line.points2[6] = areaWorldCorners[3];
			this.line.points2[7] = areaWorldCorners[0];
			this.line.Draw();
		}
	}

	public void RemoveOutline()
	{
		// Destroys immediately, so neither this component nor its line can be used afterwards.
		VectorManager.ObjectSetup(base.gameObject, this.line, Visibility.None, Brightness.None);
		UnityEngine.Object.DestroyImmediate(this.outline);
		UnityEngine.Object.DestroyImmediate(base.gameObject);
	}
}
