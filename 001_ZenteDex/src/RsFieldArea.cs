/*
 * A field area (floor, wall, outside wall or region) that places its tk2d sprite and child sprites
 * in the sorting order and tints them as the RsFieldDepthChecker passes depth and visibility
 * through it. Awake caches the sprite and child components, applies the current visible colour and
 * works out the wall kind from Info. SetInfo renames the GameObject from the area's kind, corners
 * and grid size, and the coordinate overload also refits the sprites to the area's world corners.
 * It also runs in the editor.
 */
using UnityEngine;
using System;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;


/// <summary>
///	Rs Field Area.
/// </summary>
[ExecuteInEditMode]
public class RsFieldArea : RsFieldDepthChecker 
{
	//------------------------------------------------------------------------
	// Field & Property declaration.
	//------------------------------------------------------------------------
	protected tk2dBaseSprite mSprite = null;
	/// <summary>
	/// Both caches include inactive children; Awake fills them, and the properties below fill them
	/// lazily if read before Awake. Children added later are not picked up.
	/// </summary>
	protected RsFieldColor []mChildFieldColors = null;
	protected RsTk2dFieldSprite []mChildFieldSprites = null;

	public int MyControlZoneID 
	{
		get {
            // The nearest RsFieldZone parent's ID wins, then an RsFieldVisible parent's unique
            // zone ID, and -1 when neither exists.
            RsFieldZone zone = RsUtil.FindInParents<RsFieldZone>( gameObject );
            if (zone != null) {
                return zone.ZoneID;
            }
            else {
                RsFieldVisible visszone = RsUtil.FindInParents<RsFieldVisible>( gameObject );
                if (visszone != null) {
                    return visszone.GetUniqueZoneID();
                }
            }
            
            return -1;
		}
	}
		

	public RsFieldColor[] ChildFieldColors {
		get {
			if( mChildFieldColors == null ) {
				 mChildFieldColors = gameObject.GetComponentsInChildren<RsFieldColor>( true );
			}
            
			return mChildFieldColors;
		}
	}

	public RsTk2dFieldSprite []ChildFieldSprites {
		get {
			if (mChildFieldSprites == null) {
				mChildFieldSprites = gameObject.GetComponentsInChildren<RsTk2dFieldSprite>( true );
			}
			
			return mChildFieldSprites;
		}
	}

    /// <summary>
    /// Sorting order.
    /// </summary>
    [NonSerialized]
    public int SortingOrder = 0;

    /// <summary>
    /// Field sprite.
    /// </summary>
    public RsTk2dFieldSprite FieldSprite = null;

    /// <summary>
    /// Area info.
    /// </summary>
    public RsFieldAreaInfo Info = new RsFieldAreaInfo();

    /// <summary>
    /// Tint color.
    /// </summary>
    public Color TintColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	/// <summary>
	/// The colour last passed to SetSpriteVisibleColor for the Field kind.
	/// </summary>
	protected Color VisibleColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	/// <summary>
	/// A copy of TintColor taken in Awake.
	/// </summary>
	protected Color EditorUpdateTintColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    /// <summary>
    /// Temp area in count.
    /// </summary>
    public int TempAreaInCount { get; set; }

    //------------------------------------------------------------------------
    // Methods.
    //------------------------------------------------------------------------

	/// <summary>
	///  Awake callback function.
	/// </summary>
    protected override void Awake()
    {
        base.Awake();

        mSprite = gameObject.GetComponent<tk2dBaseSprite>();
        mChildFieldSprites = gameObject.GetComponentsInChildren<RsTk2dFieldSprite>( true );
        mChildFieldColors = gameObject.GetComponentsInChildren<RsFieldColor>( true );
        FieldSprite = gameObject.GetComponent<RsTk2dFieldSprite>();
        EditorUpdateTintColor = TintColor;
        // Colours the sprite once at start as VisibleColor times TintColor.
        SetSpriteVisibleColor( eVisibleColor.Field, VisibleColor );


        // Progress with compatibility. Empty in AreaInfo.
        Info.CalculateWallKind();
    }


    // SetInfo.
    public void SetInfo(RsFieldAreaInfo info)
    {
        Info = info;

        Info.CalculateWallKind();
        
        // for inspector editor.
        gameObject.name = string.Format("{0}[{1},{2}][{3},{4}][{5}x{6}]", Info.AreaKind, Info.StartCoord.x, Info.StartCoord.y, Info.EndCoord.x, Info.EndCoord.y, Info.GridXCount, Info.GridYCount);
    }


    // SetInfo for editor.
    public void SetInfo( TileCoord start, TileCoord end )
    {
        Info.StartCoord = start;
        Info.EndCoord = end;

        Info.CalculateWallKind();
        
        // for inspector editor.
        gameObject.name = string.Format("{0}[{1},{2}][{3},{4}][{5}x{6}]", Info.AreaKind, Info.StartCoord.x, Info.StartCoord.y, Info.EndCoord.x, Info.EndCoord.y, Info.GridXCount, Info.GridYCount);

        // Tk2d sprite.
        UpdateTk2dSprite();
    }


	public override void SetSpriteDepth( string sortinglayerName, ref int depth )
    {
        // Each sprite takes one slot. Example: depth 20 with an own sprite and two other child
        // sprites gives 20, 21 and 22, and the caller continues at 23.
        SortingOrder = depth;

        if (mSprite != null) {
            mSprite.SortingLayerName = sortinglayerName;
            mSprite.SortingOrder = depth++;
        }

        for (int i=0; i< ChildFieldSprites.Length; ++i) {
			// The child list can contain this object's own sprite, so it is skipped to avoid
			// giving it a second slot.
			if (ChildFieldSprites [i] != mSprite) {
				ChildFieldSprites[ i ].SortingLayerName = sortinglayerName;
				ChildFieldSprites[ i ].SortingOrder = depth++;
			}
        }
    }


	public override void SetSpriteVisibleColor( eVisibleColor kind, Color newVisibleColor )
	{
        // Only the Field kind is handled; other kinds are ignored.
        if (kind == eVisibleColor.Field) {
			VisibleColor = newVisibleColor;

			if( mSprite != null ) {
				mSprite.color = VisibleColor * TintColor;
            }

            for( int i = 0; i < ChildFieldColors.Length; ++i ) {
                // Children get the untinted visible colour; only the own sprite is multiplied by
                // TintColor.
                ChildFieldColors[ i ].SetSpriteVisibleColor( newVisibleColor );
            }
        }
	}


    /// <summary>
    /// Set area sprite.
    /// </summary>
    public void SetAreaSprite( string name )
    {
        if (FieldSprite != null) {
            FieldSprite.SetSprite( FieldSprite.GetSpriteIdByName( name ) );
        }
    }


    public override RsFieldDepthChecker.eLayerKind GetRoomLayerKind()
    {
        // Kinds not listed map to NoSetting.
        switch( Info.AreaKind ) {
		case eRsFieldAreaKind.Floor:
			return RsFieldDepthChecker.eLayerKind.Area_Floor;

		case eRsFieldAreaKind.Wall:
			return RsFieldDepthChecker.eLayerKind.Area_Wall;

		case eRsFieldAreaKind.OutSideWall:
			return RsFieldDepthChecker.eLayerKind.Area_OutsideWall;

		case eRsFieldAreaKind.RegionFloor:
			return RsFieldDepthChecker.eLayerKind.Area_Region;
		}

		return RsFieldDepthChecker.eLayerKind.NoSetting;
    }


    public override TileCoord.eWallKind GetWallKind()
    {
        return Info.WallKind;
    }


    // Update tk2d sprite scale.
    public void UpdateTk2dSprite()
    {
        // Runs only in the editor while not playing, and only for image areas that have a tile
        // manager.
        if (Info.AreaKindIsImage && !Application.isPlaying && MyTileMgr != null) {
            RsTk2dFieldSprite tk2dSprite = gameObject.GetComponent<RsTk2dFieldSprite>();

            // Case underline y value inverse.
            Vector3[] corners = MyTileMgr.GetAreaWorldCorners( Info.WallKind != TileCoord.eWallKind.None, Info.StartCoord, Info.EndCoord, 1, true );

            if (tk2dSprite != null) {
                tk2dSprite.SetSpriteInfoByAreaWorldCorners( corners );
            }

            // Child.
            RsTk2dFieldSprite[] children = gameObject.GetComponentsInChildren<RsTk2dFieldSprite>( true );
            for (int i=0; i< children.Length; ++i)
            {
                children[ i ].SetSpriteInfoByAreaWorldCorners( corners );
            }
        }
    }


    public void Update()
    {
    }
}
