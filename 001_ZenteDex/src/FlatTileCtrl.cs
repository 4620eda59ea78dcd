/*
 * Draws the flat coloured tile under a placed item. The tile sprite and a trigger polygon collider
 * are both shaped from the four world corners of the item's area. The colour comes from the item
 * data through ObjectManager, and drags and zooms on the tile go to the camera controller. The
 * collider's box corners also serve as anchors for the edit arrows.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;

public class FlatTileCtrl : RsFieldDepthChecker
{
	public RsTk2dFieldSprite tile;

	[HideInInspector]
	public RsPlacementObject furniture;

	private Color originColor;

	private PolygonCollider2D collider;

	public UnityEngine.Vector3[] positionForArrow;

	public bool ableFlatMode = true;

	public bool IsForTutorialArrow;

	/// <summary>
	/// Reported as the layer kind and changed through SetLayerKind, separately from
	/// CurrentRoomLayerKind, which Awake sets.
	/// </summary>
	private RsFieldDepthChecker.eLayerKind layerKind = RsFieldDepthChecker.eLayerKind.FlatTile;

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
		if (this.IsForTutorialArrow)
		{
			return;
		}
		// The layer passed in is ignored; depth is used and then advanced by one, so the next
		// checker gets the next order. Tutorial arrow tiles use up no depth.
		this.tile.SortingLayerName = "Background";
		this.tile.SortingOrder = depth++;
	}

	protected override void Awake()
	{
		base.Awake();
		base.CurrentRoomLayerKind = RsFieldDepthChecker.eLayerKind.FlatTile;
		if (this.tile != null)
		{
			this.tile.dragHandler += new tk2dBaseSprite.DragHandler(this.FurnitureDragHandler);
			this.tile.zoomHandler += new tk2dBaseSprite.ZoomHandler(this.ZoomHandler);
		}
		// The object must carry a PolygonCollider2D; it is made a trigger so it reports overlaps
		// without blocking.
		this.collider = base.gameObject.GetComponent<PolygonCollider2D>();
		this.collider.isTrigger = true;
		this.positionForArrow = new UnityEngine.Vector3[4];
	}

	public UnityEngine.Vector3[] GetColliderBounds()
	{
		UnityEngine.Vector3 min = this.collider.bounds.min;
		UnityEngine.Vector3 max = this.collider.bounds.max;
		// The corners run min, (max.x, min.y), max, (min.x, max.y) from the collider's
		// axis-aligned box. The same array is returned on every call, so the next call overwrites
		// what a caller holds.
		this.positionForArrow[0] = min;
		this.positionForArrow[1] = new UnityEngine.Vector3(max.x, min.y, min.z);
		this.positionForArrow[2] = max;
		this.positionForArrow[3] = new UnityEngine.Vector3(min.x, max.y, min.z);
		return this.positionForArrow;
	}

	public void SetFlatTile(RsFieldAreaInfo areaInfo)
	{
		if (this.MyTileMgr != null)
		{
			// Does nothing until a tile manager exists; the wall flag is set for any wall kind
			// other than None.
			UnityEngine.Vector3[] areaWorldCorners = this.MyTileMgr.GetAreaWorldCorners(areaInfo.WallKind != TileCoord.eWallKind.None, areaInfo.StartCoord, areaInfo.EndCoord, 1, true);
			this.tile.RectPoints[0] = areaWorldCorners[0];
			this.tile.RectPoints[1] = areaWorldCorners[1];
			// Corners 2 and 3 swap places in RectPoints, and the collider reads RectPoints in the
			// order 0, 1, 3, 2. The polygon therefore follows the corners in their given order,
			// with z dropped.
			this.tile.RectPoints[2] = areaWorldCorners[3];
			this.tile.RectPoints[3] = areaWorldCorners[2];
			this.tile.SetSpriteInfo(this.tile.RectPoints, this.tile.UVScale, false);
			Vector2[] points = new Vector2[]
			{
				this.tile.RectPoints[0],
				this.tile.RectPoints[1],
				this.tile.RectPoints[3],
				this.tile.RectPoints[2]
			};
			this.collider.points = points;
		}
	}

	public void SetFlatTile(UnityEngine.Vector3[] areaWorldCorners)
	{
		this.tile.RectPoints[0] = areaWorldCorners[0];
		this.tile.RectPoints[1] = areaWorldCorners[1];
		this.tile.RectPoints[2] = areaWorldCorners[3];
		this.tile.RectPoints[3] = areaWorldCorners[2];
		this.tile.SetSpriteInfo(this.tile.RectPoints, this.tile.UVScale, false);
		Vector2[] points = new Vector2[]
		{
			this.tile.RectPoints[0],
			this.tile.RectPoints[1],
			this.tile.RectPoints[3],
			this.tile.RectPoints[2]
		};
		this.collider.points = points;
	}

	public void SetTileColor(CDFieldObject fur)
	{
		if (fur != null)
		{
			this.originColor = this.GetFloorItemFlatColor(fur.ItemData);
			// Floor items with no floor type get a fully transparent tile, and any colour with
			// zero alpha turns flat mode off; nothing here turns it back on.
			if (fur.ItemData.PlaceLocate == Type_ItemPlaceLocateType.FLOORTYPE && fur.ItemData.FloorType == Type_ItemFloorType.None)
			{
				this.originColor.a = 0f;
			}
			this.SetColor(this.originColor);
			if (this.originColor.a == 0f)
			{
				this.ableFlatMode = false;
			}
		}
	}

	public Color GetFloorItemFlatColor(DBC_ItemData data)
	{
		return ObjectManager.instance.GetFlatTileColor(data);
	}

	public void SetScale(FurnitureType fType, UnityEngine.Vector3 tileCount)
	{
		UnityEngine.Vector3 localScale = UnityEngine.Vector3.zero;
		// For tileCount (2, 3, 0) a floor item scales to (2.4, 1.6, 1) and a wall item to (3, 1.6,
		// 1); the count's y drives x and its x drives y.
		float scaleFactor = 0.8f;
		if (fType == FurnitureType.FOR_WALL)
		{
			localScale = new UnityEngine.Vector3(tileCount.y, scaleFactor * tileCount.x, 1f);
		}
		else
		{
			localScale = new UnityEngine.Vector3(scaleFactor * tileCount.y, scaleFactor * tileCount.x, 1f);
		}
		base.transform.localScale = localScale;
	}

	public void SetAngle(UnityEngine.Vector3 angle)
	{
		base.transform.eulerAngles = angle;
	}

	public void SetColor(Color color)
	{
		this.tile.color = color;
	}

	public void FurnitureDragHandler(Vector2 delta)
	{
		CameraCtrl.instance.OnDragCamera(delta);
	}

	public void ZoomHandler(float delta)
	{
		// On iOS and Android the delta goes to OnZoom, elsewhere to OnScroll.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			CameraCtrl.instance.OnZoom(delta);
		}
		else
		{
			CameraCtrl.instance.OnScroll(delta);
		}
	}

	public void SetOriginColor()
	{
		this.SetColor(this.originColor);
	}

	public void SetEditModeColor()
	{
		this.SetColor(ObjectManager.instance.SystemColor_Possible);
	}

	public void SetDisableColor()
	{
		this.SetColor(ObjectManager.instance.SystemColor_Impossible);
	}
}
