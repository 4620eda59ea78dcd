/*
 * Builds and manages Vectrosity line grids that outline field tiles on the BuildObject layer. It
 * draws per-area floor and wall grids for the object being placed, a four-quadrant grid over the
 * whole field, and fixed-size tile batches. init must run first, because it creates the material,
 * the colours, the camera reference and the three lists that the draw methods append to.
 * CreateObjectGrid turns an object's placement flags into area kinds, and MakeGrid sends each area
 * to the floor or wall drawer. Each finished line object is registered so SetSpriteDepth can
 * restyle it and RemoveGrid_Floor or RemoveGrid_Wall can destroy it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from RsFieldDepthChecker, so the depth pass can call GetRoomLayerKind and SetSpriteDepth
/// on it.
/// </summary>
public class RsRoomGridMaker : RsFieldDepthChecker
{
	/// <summary>
	/// Set by init to the most recently initialised component and null until init runs.
	/// </summary>
	static public RsRoomGridMaker instance = null;
	/// <summary>
	/// Must run before any draw or toggle call: the grid lists are null until here, so
	/// AddGrid_Floor, AddGrid_Wall and DrawFieldGrid would throw. Mesh lines are switched on for
	/// Vectrosity as a whole, and CameraCtrl.instance must already exist.
	/// </summary>
	public void init()
	{
		Vectrosity.VectorLine.useMeshLines = true;
		instance = this;
		this.lineMat = new global::UnityEngine.Material(global::UnityEngine.Shader.Find("ZenteDex/tk2d/BlendVertexColor_Mask"));
		// Colours come from the flat colour table; if no entry matches, the colour is Color.clear
		// and those lines are invisible.
		this.floorColor = this.GetGridColor(global::ZenteDex.GameData.Type_ItemPlaceLocateType.FLOORTYPE);
		this.wallColor = this.GetGridColor(global::ZenteDex.GameData.Type_ItemPlaceLocateType.WALLTYPE);
		this.camera = CameraCtrl.instance.m_tk2dCamera;
		this.floorGrids = new global::System.Collections.Generic.List<global::UnityEngine.GameObject>();
		this.wallGrids = new global::System.Collections.Generic.List<global::UnityEngine.GameObject>();
		this.fieldGrids = new global::System.Collections.Generic.List<global::UnityEngine.GameObject[]>();
	}
	/// <summary>
	/// Reloads both grid colours from the table, waits half a second, then builds the whole-field
	/// grid, whose line objects start inactive.
	/// </summary>
	private global::System.Collections.IEnumerator CheckGrid()
	{
		this.floorColor = this.GetGridColor(global::ZenteDex.GameData.Type_ItemPlaceLocateType.FLOORTYPE);
		this.wallColor = this.GetGridColor(global::ZenteDex.GameData.Type_ItemPlaceLocateType.WALLTYPE);
		yield return new global::UnityEngine.WaitForSeconds(0.5f);
		this.DrawFieldGrid();
		yield break;
	}
	/// <summary>
	/// Builds one grid for each matching area and then re-runs the field depth pass so the new line
	/// renderers get sorted; the method returns false every time. Each placement flag adds one area
	/// kind, so an object flagged as both floor and wall gets both kinds of grid in one call.
	/// </summary>
	public bool CreateObjectGrid(RsPlacementObject obj)
	{
		global::System.Collections.Generic.List<RsFieldArea> areas = new global::System.Collections.Generic.List<RsFieldArea>();
		eRsPlaceOption placeOption = obj.PlaceOption;
		global::System.Collections.Generic.List<eRsFieldAreaKind> areaKinds = new global::System.Collections.Generic.List<eRsFieldAreaKind>();
		if ((placeOption & eRsPlaceOption.IsFloor) == eRsPlaceOption.IsFloor)
		{
			areaKinds.Add(eRsFieldAreaKind.Floor);
		}
		if ((placeOption & eRsPlaceOption.IsBeach) == eRsPlaceOption.IsBeach)
		{
			areaKinds.Add(eRsFieldAreaKind.BeachFloor);
		}
		if ((placeOption & eRsPlaceOption.IsFishery) == eRsPlaceOption.IsFishery)
		{
			areaKinds.Add(eRsFieldAreaKind.Fishery);
		}
		if ((placeOption & eRsPlaceOption.IsWall) == eRsPlaceOption.IsWall)
		{
			areaKinds.Add(eRsFieldAreaKind.Wall);
		}
		if ((placeOption & eRsPlaceOption.IsGround) == eRsPlaceOption.IsGround)
		{
			areaKinds.Add(eRsFieldAreaKind.RegionFloor);
		}
		// All flagged kinds go into one lookup, which returns the areas of every kind together.
		areas = RsFieldTileMgr.Get.GetAreaList(true, areaKinds.ToArray());
		foreach (RsFieldArea area in areas)
		{
			this.MakeGrid(area, placeOption);
		}
		RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsRoomGridMaker.CreateObjectGrid", false);
		return false;
	}
	/// <summary>
	/// Single-kind form of the area lookup in CreateObjectGrid, passing the same first argument.
	/// </summary>
	private global::System.Collections.Generic.List<RsFieldArea> GetAreas(eRsFieldAreaKind kind)
	{
		eRsFieldAreaKind[] kindList = new eRsFieldAreaKind[]
		{
			kind
		};
		return RsFieldTileMgr.Get.GetAreaList(true, kindList);
	}
	/// <summary>
	/// Points Vectrosity at the tk2d camera before drawing; with no camera set it only logs the
	/// error and still draws. Wall areas pass the whole area because the wall drawer uses its zone
	/// ID; other kinds pass only the area info.
	/// </summary>
	public void MakeGrid(RsFieldArea area, eRsPlaceOption placeOption)
	{
		eRsFieldAreaKind areaKind = area.Info.AreaKind;
		if (this.camera != null)
		{
			Vectrosity.VectorLine.SetUserCamera(this.camera.GetComponent<global::UnityEngine.Camera>());
		}
		else
		{
			RsDebug.LogError("Camera is null. Set camera first.", new object[0]);
		}
		if (areaKind == eRsFieldAreaKind.Wall)
		{
			this.DrawWallGrid(area, placeOption);
		}
		else
		{
			this.DrawFloorGrid(area.Info, placeOption);
		}
	}
	/// <summary>
	/// Draws one discrete line with four segments per tile: 8 points and 4 colours (one per
	/// segment) for each tile. For example, a 3 by 2 area gives 6 tiles, 48 points and 24 colours.
	/// Tile (j, k) owns the points starting at (j * GridYCount + k) * 8. Returns the line object,
	/// or null when the area has no tiles.
	/// </summary>
	public global::UnityEngine.GameObject DrawFloorGrid(RsFieldAreaInfo AreaInfo, eRsPlaceOption placeOption)
	{
		int gridXCount = AreaInfo.GridXCount;
		int gridYCount = AreaInfo.GridYCount;
		TileCoord startCoord = AreaInfo.StartCoord;
		UnityEngine.Vector2[] points = new global::UnityEngine.Vector2[gridXCount * gridYCount * 8];
		global::UnityEngine.Color[] lineColors = new global::UnityEngine.Color[points.Length / 2];
		for (int i = 0; i < lineColors.Length; i++)
		{
			lineColors[i] = this.floorColor;
		}
		// An empty area returns here before any line object is made, so nothing is registered.
		if (points.Length < 2)
		{
			return null;
		}
		string lineName = string.Format("Zone{0}_{1}", string.Empty, AreaInfo.AreaKind);
		Vectrosity.VectorLine vectorLine = new Vectrosity.VectorLine(lineName, points, lineColors, this.lineMat, this.lineWidth, Vectrosity.LineType.Discrete);
		vectorLine.vectorObject.transform.parent = base.transform;
		VectorManager.ObjectSetup(base.gameObject, vectorLine, Vectrosity.Visibility.Dynamic, Vectrosity.Brightness.None, false);
		int pointIndex = 0;
		// Corner index pairs that walk the tile rectangle 0-1, 1-2, 2-3, 3-0. Length of this 2D
		// array is 8, so the loop below runs four times.
		int[,] edges = new int[,]
		{
			{
				0,
				1
			},
			{
				1,
				2
			},
			{
				2,
				3
			},
			{
				3,
				0
			}
		};
		for (int j = 0; j < gridXCount; j++)
		{
			for (int k = 0; k < gridYCount; k++)
			{
				TileCoord key = new TileCoord(startCoord.x + j, startCoord.y + k);
				RsFieldTileInfo tileInfo = RsFieldTileMgr.Get.GetTileInfo(key);
				// A tile where the object cannot be placed is skipped by moving on eight slots.
				// Its points keep the default (0,0) and form zero-length segments, so only
				// placeable tiles show an outline.
				bool canPlace = tileInfo.IsCheckPlaceOption(placeOption, TileCoord.eWallKind.None, false);
				if (canPlace)
				{
					for (int l = 0; l < edges.Length / 2; l++)
					{
						vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[edges[l, 0]];
						vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[edges[l, 1]];
					}
				}
				else
				{
					pointIndex += 8;
				}
			}
		}
		vectorLine.SetColors(lineColors);
		vectorLine.layer = RsGameLayer.BuildObject;
		vectorLine.sortingLayerName = RsSortingLayer.Field;
		// Fixed sort order for now; SetSpriteDepth later overwrites the layer and order of every
		// registered grid.
		vectorLine.sortingOrder = 1600;
		vectorLine.depth = 1;
		vectorLine.Draw();
		// The position is read, changed and written back because Transform.position returns a copy
		// of the vector.
		Vector3 position = vectorLine.vectorObject.transform.position;
		position.z = 0f;
		vectorLine.vectorObject.transform.position = position;
		vectorLine.vectorObject.SetActive(true);
		// Registering the object here lets RemoveGrid_Floor destroy it and SetSpriteDepth restyle
		// it.
		this.AddGrid_Floor(vectorLine.vectorObject);
		return vectorLine.vectorObject;
	}
	/// <summary>
	/// Wall version of DrawFloorGrid, with the same 8-points-per-cell layout and the same exit for
	/// an empty area. Each cell is a quad spanning two neighbouring tiles, walked along the wall's
	/// diagonal. Only Left and Right walls fill in points; for any other WallKind the line is still
	/// drawn and registered with every point at (0,0).
	/// </summary>
	public void DrawWallGrid(RsFieldArea area, eRsPlaceOption placeOption)
	{
		RsFieldAreaInfo info = area.Info;
		int gridXCount = info.GridXCount;
		int gridYCount = info.GridYCount;
		TileCoord startCoord = info.StartCoord;
		UnityEngine.Vector2[] points = new global::UnityEngine.Vector2[gridXCount * gridYCount * 8];
		global::UnityEngine.Color[] lineColors = new global::UnityEngine.Color[points.Length / 2];
		for (int i = 0; i < lineColors.Length; i++)
		{
			lineColors[i] = this.wallColor;
		}
		if (points.Length < 2)
		{
			return;
		}
		string lineName = string.Format("Zone{0}_{1}{0}", area.MyControlZoneID, info.AreaKind, info.WallKind);
		Vectrosity.VectorLine vectorLine = new Vectrosity.VectorLine(lineName, points, lineColors, this.lineMat, this.lineWidth, Vectrosity.LineType.Discrete);
		vectorLine.vectorObject.transform.parent = base.transform;
		VectorManager.ObjectSetup(base.gameObject, vectorLine, Vectrosity.Visibility.Dynamic, Vectrosity.Brightness.None, false);
		int pointIndex = 0;
		if (info.WallKind == TileCoord.eWallKind.Left)
		{
			// On a Left wall each cell outlines tile 0 together with the next tile in x. The
			// segments go tile 0 corner 0 to tile 0 corner 2, then to tile 1 corner 2, then to
			// tile 1 corner 0, then back to tile 0 corner 0. Each row of tileIndices picks the
			// tile, and the matching row of cornerIndices picks the corner on it.
			int[,] tileIndices = new int[,]
			{
				{
					0,
					0
				},
				{
					0,
					1
				},
				{
					1,
					1
				},
				{
					1,
					0
				}
			};
			int[,] cornerIndices = new int[,]
			{
				{
					0,
					2
				},
				{
					2,
					2
				},
				{
					2,
					0
				},
				{
					0,
					0
				}
			};
			for (int j = 0; j < gridXCount; j++)
			{
				for (int k = 0; k < gridYCount; k++)
				{
					// Each step in k moves one tile in both x and y, so a Left wall runs
					// diagonally. With start (5,3), j = 1 and k = 2, tile (8,5) is paired with
					// (9,5).
					TileCoord coord = new TileCoord(startCoord.x + j + k, startCoord.y + k);
					TileCoord nextCoord = new TileCoord(startCoord.x + 1 + j + k, startCoord.y + k);
					RsFieldTileInfo[] tiles = new RsFieldTileInfo[2];
					tiles[0] = RsFieldTileMgr.Get.GetTileInfo(coord);
					tiles[1] = RsFieldTileMgr.Get.GetTileInfo(nextCoord);
					// Only the first tile of the pair decides whether the cell is drawn; the
					// neighbour only supplies corners.
					bool canPlace = tiles[0].IsCheckPlaceOption(placeOption, info.WallKind, false);
					if (canPlace)
					{
						for (int l = 0; l < cornerIndices.Length / 2; l++)
						{
							vectorLine.points2[pointIndex++] = tiles[tileIndices[l, 0]].RectPosUnUseZ[cornerIndices[l, 0]];
							vectorLine.points2[pointIndex++] = tiles[tileIndices[l, 1]].RectPosUnUseZ[cornerIndices[l, 1]];
						}
					}
					else
					{
						pointIndex += 8;
					}
				}
			}
		}
		else if (info.WallKind == TileCoord.eWallKind.Right)
		{
			// A Right wall pairs tile 0 with the next tile in y. The segments go tile 0 corner 0
			// to tile 1 corner 0, then to tile 1 corner 2, then to tile 0 corner 2, then back to
			// tile 0 corner 0.
			int[,] tileIndices = new int[,]
			{
				{
					0,
					1
				},
				{
					1,
					1
				},
				{
					1,
					0
				},
				{
					0,
					0
				}
			};
			int[,] cornerIndices = new int[,]
			{
				{
					0,
					0
				},
				{
					0,
					2
				},
				{
					2,
					2
				},
				{
					2,
					0
				}
			};
			for (int m = 0; m < gridXCount; m++)
			{
				for (int n = 0; n < gridYCount; n++)
				{
					// Here the y coordinate takes the diagonal step. With start (5,3), m = 1 and n
					// = 2, tile (6,6) is paired with (6,7).
					TileCoord coord = new TileCoord(startCoord.x + m, startCoord.y + n + m);
					TileCoord nextCoord = new TileCoord(startCoord.x + m, startCoord.y + n + 1 + m);
					RsFieldTileInfo[] tiles = new RsFieldTileInfo[2];
					tiles[0] = RsFieldTileMgr.Get.GetTileInfo(coord);
					tiles[1] = RsFieldTileMgr.Get.GetTileInfo(nextCoord);
					bool canPlace = tiles[0].IsCheckPlaceOption(placeOption, info.WallKind, false);
					if (canPlace)
					{
						for (int edge = 0; edge < cornerIndices.Length / 2; edge++)
						{
							vectorLine.points2[pointIndex++] = tiles[tileIndices[edge, 0]].RectPosUnUseZ[cornerIndices[edge, 0]];
							vectorLine.points2[pointIndex++] = tiles[tileIndices[edge, 1]].RectPosUnUseZ[cornerIndices[edge, 1]];
						}
					}
					else
					{
						pointIndex += 8;
					}
				}
			}
		}
		vectorLine.SetColors(lineColors);
		vectorLine.layer = RsGameLayer.BuildObject;
		vectorLine.sortingLayerName = RsSortingLayer.Field;
		vectorLine.sortingOrder = 1600;
		vectorLine.depth = 1;
		vectorLine.Draw();
		Vector3 position = vectorLine.vectorObject.transform.position;
		position.z = 0f;
		vectorLine.vectorObject.transform.position = position;
		vectorLine.vectorObject.SetActive(true);
		this.AddGrid_Wall(vectorLine.vectorObject);
	}
	/// <summary>
	/// Outlines the whole field as four lines, one for each quadrant start, each covering countX by
	/// countY tiles. Edges of tiles that are not walkable for CharObject, or that are not
	/// collect-farm positions, are drawn red. The four line objects are drawn but left inactive and
	/// are stored together as one entry of fieldGrids.
	/// </summary>
	private void DrawFieldGrid()
	{
		RsFieldTileMgr tileMgr = RsFieldTileMgr.Get;
		// Each count is half the span between the real start and end. With start (-10,-6) and end
		// (10,6), countX is 10 and countY is 6. The quadrants start at (-10,-6), (-10,0), (0,-6)
		// and (0,0), each covers 60 tiles, and together they cover x -10..9 and y -6..5.
		int countX = (global::UnityEngine.Mathf.Abs(tileMgr.RealStartCoord.x) + global::UnityEngine.Mathf.Abs(tileMgr.RealEndCoord.x)) / 2;
		int countY = (global::UnityEngine.Mathf.Abs(tileMgr.RealStartCoord.y) + global::UnityEngine.Mathf.Abs(tileMgr.RealEndCoord.y)) / 2;
		TileCoord realStartCoord = tileMgr.RealStartCoord;
		TileCoord[] startCoords = new TileCoord[]
		{
			realStartCoord,
			new TileCoord(realStartCoord.x, 0),
			new TileCoord(0, realStartCoord.y),
			new TileCoord(0, 0)
		};
		global::UnityEngine.GameObject[] gridObjects = new global::UnityEngine.GameObject[4];
		for (int i = 0; i < startCoords.Length; i++)
		{
			TileCoord startCoord = startCoords[i];
			// Same layout as the area grids: 8 points and 4 colour slots per tile, so 480 points
			// and 240 colours in the example above.
			UnityEngine.Vector2[] points = new global::UnityEngine.Vector2[countX * countY * 8];
			global::UnityEngine.Color[] lineColors = new global::UnityEngine.Color[points.Length / 2];
			for (int j = 0; j < lineColors.Length; j++)
			{
				lineColors[j] = this.floorColor;
			}
			string lineName = string.Format("Field{0}_{1}", tileMgr.FieldID, i);
			Vectrosity.VectorLine vectorLine = new Vectrosity.VectorLine(lineName, points, lineColors, this.lineMat, this.lineWidth, Vectrosity.LineType.Discrete);
			vectorLine.vectorObject.transform.parent = base.transform;
			VectorManager.ObjectSetup(base.gameObject, vectorLine, Vectrosity.Visibility.Dynamic, Vectrosity.Brightness.None, false);
			int pointIndex = 0;
			int colorIndex = 0;
			for (int k = 0; k < countX; k++)
			{
				for (int l = 0; l < countY; l++)
				{
					TileCoord coord = new TileCoord(startCoord.x + k, startCoord.y + l);
					RsFieldTileInfo tileInfo = RsFieldTileMgr.Get.GetTileInfo(coord);
					bool isCollectable = tileInfo.IsWalkable(eRsWalkableKind.CharObject) && tileInfo.IsCollectFarmPos;
					vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[0];
					vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[1];
					// colorIndex goes up before the check, so colorIndex - 1 is the segment just
					// written; it always equals pointIndex / 2.
					colorIndex++;
					if (!isCollectable)
					{
						lineColors[colorIndex - 1] = global::UnityEngine.Color.red;
					}
					vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[1];
					vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[2];
					colorIndex++;
					if (!isCollectable)
					{
						lineColors[colorIndex - 1] = global::UnityEngine.Color.red;
					}
					vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[2];
					vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[3];
					colorIndex++;
					if (!isCollectable)
					{
						lineColors[colorIndex - 1] = global::UnityEngine.Color.red;
					}
					vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[3];
					vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[0];
					colorIndex++;
					if (!isCollectable)
					{
						lineColors[colorIndex - 1] = global::UnityEngine.Color.red;
					}
				}
			}
			vectorLine.SetColors(lineColors);
			vectorLine.layer = RsGameLayer.BuildObject;
			vectorLine.depth = 1;
			vectorLine.drawTransform = base.transform;
			vectorLine.Draw();
			vectorLine.vectorObject.SetActive(false);
			gridObjects[i] = vectorLine.vectorObject;
		}
		this.fieldGrids.Add(gridObjects);
	}
	/// <summary>
	/// Builds wall outline lines from the world positions of tile coordinates (at z zero) instead
	/// of from tile rectangles, using the area's Mid0 and Mid1 as reference tiles. Each loop pass
	/// adds one pair of points. The line goes under parentTransform and uses the single colour
	/// wallColor. Walls that are neither Left nor Right draw nothing.
	/// </summary>
	private void DrawWallGrid(RsFieldArea area, TileCoord startCoord, TileCoord endCoord, Transform parentTransform)
	{
		RsFieldAreaInfo info = area.Info;
		TileCoord mid = info.Mid0;
		TileCoord mid2 = info.Mid1;
		if (info.WallKind == TileCoord.eWallKind.Left)
		{
			// Example for a Left wall: with start (2,0), Mid0 (2,-3) and Mid1 (6,-3), xCount is
			// |2-6|+1 = 5 and yCount is |0+3|+2 = 5, so there are 20 points. The first loop pairs
			// (start.x+i, start.y) with (Mid0.x+i+1, Mid0.y+1). The second pairs (start.x+j,
			// start.y+j) with (Mid1.x+j, Mid1.y+j).
			int xCount = global::UnityEngine.Mathf.Abs(startCoord.x - mid2.x) + 1;
			int yCount = global::UnityEngine.Mathf.Abs(startCoord.y - mid.y) + 2;
			UnityEngine.Vector2[] points = new global::UnityEngine.Vector2[(xCount + yCount) * 2];
			string lineName = string.Format("Zone{0}_{1}_{2}", area.MyControlZoneID, info.AreaKind, info.WallKind);
			Vectrosity.VectorLine vectorLine = new Vectrosity.VectorLine(lineName, points, null, this.lineWidth);
			vectorLine.vectorObject.transform.parent = parentTransform;
			vectorLine.SetColor(this.wallColor);
			VectorManager.ObjectSetup(base.gameObject, vectorLine, Vectrosity.Visibility.Dynamic, Vectrosity.Brightness.None, false);
			int pointIndex = 0;
			for (int i = 0; i < xCount; i++)
			{
				UnityEngine.Vector2 position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(startCoord.x + i, startCoord.y), eRsFieldZValue.Zero);
				vectorLine.points2[pointIndex++] = position;
				position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(mid.x + i + 1, mid.y + 1), eRsFieldZValue.Zero);
				vectorLine.points2[pointIndex++] = position;
			}
			for (int j = 0; j < yCount; j++)
			{
				UnityEngine.Vector2 position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(startCoord.x + j, startCoord.y + j), eRsFieldZValue.Zero);
				vectorLine.points2[pointIndex++] = position;
				position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(mid2.x + j, mid2.y + j), eRsFieldZValue.Zero);
				vectorLine.points2[pointIndex++] = position;
			}
			vectorLine.layer = RsGameLayer.BuildObject;
			vectorLine.depth = 1;
			vectorLine.drawTransform = parentTransform;
			vectorLine.Draw();
			vectorLine.vectorObject.SetActive(true);
			this.AddGrid_Wall(vectorLine.vectorObject);
		}
		else if (info.WallKind == TileCoord.eWallKind.Right)
		{
			// Right mirrors Left with the axes swapped: yCount comes from Mid1 and xCount from
			// Mid0. The first loop steps down in y from Mid1.y and pairs each point with endCoord,
			// also stepping down in y; endCoord is used only in this branch.
			int yCount = global::UnityEngine.Mathf.Abs(startCoord.y - mid2.y) + 1;
			int xCount = global::UnityEngine.Mathf.Abs(startCoord.x - mid.x) + 2;
			UnityEngine.Vector2[] points = new global::UnityEngine.Vector2[(yCount + xCount) * 2];
			string lineName = string.Format("Zone{0}_{1}_{2}", area.MyControlZoneID, info.AreaKind, info.WallKind);
			Vectrosity.VectorLine vectorLine = new Vectrosity.VectorLine(lineName, points, null, this.lineWidth);
			vectorLine.vectorObject.transform.parent = parentTransform;
			vectorLine.SetColor(this.wallColor);
			VectorManager.ObjectSetup(base.gameObject, vectorLine, Vectrosity.Visibility.Dynamic, Vectrosity.Brightness.None, false);
			int pointIndex = 0;
			for (int k = 0; k < yCount; k++)
			{
				UnityEngine.Vector2 position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(startCoord.x, mid2.y - k), eRsFieldZValue.Zero);
				vectorLine.points2[pointIndex++] = position;
				position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(endCoord.x, endCoord.y - k), eRsFieldZValue.Zero);
				vectorLine.points2[pointIndex++] = position;
			}
			for (int l = 0; l < xCount; l++)
			{
				UnityEngine.Vector2 position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(startCoord.x + l, startCoord.y + l), eRsFieldZValue.Zero);
				vectorLine.points2[pointIndex++] = position;
				position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(new TileCoord(mid2.x + l, mid2.y + l), eRsFieldZValue.Zero);
				vectorLine.points2[pointIndex++] = position;
			}
			vectorLine.layer = RsGameLayer.BuildObject;
			vectorLine.depth = 1;
			vectorLine.drawTransform = parentTransform;
			vectorLine.Draw();
			vectorLine.vectorObject.SetActive(true);
			this.AddGrid_Wall(vectorLine.vectorObject);
		}
	}
	/// <summary>
	/// Draws edges for a fixed batch of 3600 consecutive TileInfos entries starting at startIndex,
	/// and returns the index after the batch. Calls chain: DrawRect(0) returns 3600, and
	/// DrawRect(3600) returns 7200. TileInfos must hold at least startIndex + 3600 entries. Edges
	/// of tiles not walkable for CharObject get Color.clear. The line joins no grid list, so the
	/// remove methods and SetSpriteDepth never touch it.
	/// </summary>
	public int DrawRect(int startIndex)
	{
		if (this.camera != null)
		{
			Vectrosity.VectorLine.SetUserCamera(this.camera.GetComponent<global::UnityEngine.Camera>());
		}
		// 28800 points is 3600 tiles times 8 points.
		UnityEngine.Vector2[] points = new global::UnityEngine.Vector2[28800];
		global::UnityEngine.Color[] lineColors = new global::UnityEngine.Color[points.Length / 2];
		for (int i = 0; i < lineColors.Length; i++)
		{
			lineColors[i] = this.floorColor;
		}
		string name = "Rect";
		Vectrosity.VectorLine vectorLine = new Vectrosity.VectorLine(name, points, lineColors, this.lineMat, this.lineWidth, Vectrosity.LineType.Discrete);
		vectorLine.vectorObject.transform.parent = base.transform;
		VectorManager.ObjectSetup(base.gameObject, vectorLine, Vectrosity.Visibility.Dynamic, Vectrosity.Brightness.None, false);
		int pointIndex = 0;
		int endIndex = 3600 + startIndex;
		int colorIndex = 0;
		for (int j = startIndex; j < endIndex; j++)
		{
			RsFieldTileInfo tileInfo = RsFieldTileMgr.Get.TileInfos[j];
			vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[0];
			vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[1];
			colorIndex++;
			if (!tileInfo.IsWalkable(eRsWalkableKind.CharObject))
			{
				lineColors[colorIndex - 1] = global::UnityEngine.Color.clear;
			}
			vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[1];
			vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[2];
			colorIndex++;
			if (!tileInfo.IsWalkable(eRsWalkableKind.CharObject))
			{
				lineColors[colorIndex - 1] = global::UnityEngine.Color.clear;
			}
			vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[2];
			vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[3];
			colorIndex++;
			if (!tileInfo.IsWalkable(eRsWalkableKind.CharObject))
			{
				lineColors[colorIndex - 1] = global::UnityEngine.Color.clear;
			}
			vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[3];
			vectorLine.points2[pointIndex++] = tileInfo.RectPosUnUseZ[0];
			colorIndex++;
			if (!tileInfo.IsWalkable(eRsWalkableKind.CharObject))
			{
				lineColors[colorIndex - 1] = global::UnityEngine.Color.clear;
			}
		}
		vectorLine.SetColors(lineColors);
		vectorLine.layer = RsGameLayer.BuildObject;
		vectorLine.depth = 1;
		vectorLine.drawTransform = base.transform;
		vectorLine.Draw();
		return endIndex;
	}
	/// <summary>
	/// Tells the depth pass that this object belongs to the edit-area layer.
	/// </summary>
	public override RsFieldDepthChecker.eLayerKind GetRoomLayerKind()
	{
		return RsFieldDepthChecker.eLayerKind.EditArea;
	}
	/// <summary>
	/// Gives every renderer under each registered floor, wall and field grid the same sorting layer
	/// and order. depth is read here but not changed. Null entries, which include destroyed
	/// objects, are skipped.
	/// </summary>
	public override void SetSpriteDepth(string sortinglayerName, ref int depth)
	{
		foreach (global::UnityEngine.GameObject floorGrid in this.floorGrids)
		{
			if (floorGrid != null)
			{
				global::UnityEngine.Renderer[] renderers = floorGrid.GetComponentsInChildren<global::UnityEngine.Renderer>();
				for (int i = 0; i < renderers.Length; i++)
				{
					renderers[i].sortingLayerName = sortinglayerName;
					renderers[i].sortingOrder = depth;
				}
			}
		}
		foreach (global::UnityEngine.GameObject wallGrid in this.wallGrids)
		{
			if (wallGrid != null)
			{
				global::UnityEngine.Renderer[] renderers = wallGrid.GetComponentsInChildren<global::UnityEngine.Renderer>();
				for (int j = 0; j < renderers.Length; j++)
				{
					renderers[j].sortingLayerName = sortinglayerName;
					renderers[j].sortingOrder = depth;
				}
			}
		}
		foreach (global::UnityEngine.GameObject[] fieldGrid in this.fieldGrids)
		{
			for (int k = 0; k < fieldGrid.Length; k++)
			{
				global::UnityEngine.GameObject gridObject = fieldGrid[k];
				if (gridObject != null)
				{
					global::UnityEngine.Renderer[] renderers = gridObject.GetComponentsInChildren<global::UnityEngine.Renderer>();
					for (int l = 0; l < renderers.Length; l++)
					{
						renderers[l].sortingLayerName = sortinglayerName;
						renderers[l].sortingOrder = depth;
					}
				}
			}
		}
	}
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so any of the five palette colours
	/// can be picked.
	/// </summary>
	private global::UnityEngine.Color GetRandomColor()
	{
		return this.colors[global::UnityEngine.Random.Range(0, this.colors.Length)];
	}
	public void AddGrid_Floor(global::UnityEngine.GameObject tr)
	{
		this.floorGrids.Add(tr);
	}
	/// <summary>
	/// DestroyImmediate removes the objects at once, and emptying the list lets SetGridFloor
	/// rebuild once the count is zero.
	/// </summary>
	public void RemoveGrid_Floor()
	{
		for (int i = 0; i < this.floorGrids.Count; i++)
		{
			global::UnityEngine.Object.DestroyImmediate(this.floorGrids[i]);
		}
		this.floorGrids.Clear();
	}
	public void AddGrid_Wall(global::UnityEngine.GameObject tr)
	{
		this.wallGrids.Add(tr);
	}
	public void RemoveGrid_Wall()
	{
		for (int i = 0; i < this.wallGrids.Count; i++)
		{
			global::UnityEngine.Object.DestroyImmediate(this.wallGrids[i]);
		}
		this.wallGrids.Clear();
	}
	public void SetGrid_Floor(bool flag)
	{
		base.StartCoroutine(this.SetGridFloor(flag));
	}
	/// <summary>
	/// After 0.1 seconds, either builds grids for the attached object if there are no floor grids
	/// yet, or destroys every floor grid. The build goes through CreateObjectGrid, so it also adds
	/// wall grids when the object has the wall flag.
	/// </summary>
	private global::System.Collections.IEnumerator SetGridFloor(bool flag)
	{
		yield return new global::UnityEngine.WaitForSeconds(0.1f);
		if (flag)
		{
			if (this.floorGrids.Count < 1)
			{
				this.CreateObjectGrid(ObjectManager.instance.attachObject);
			}
		}
		else
		{
			this.RemoveGrid_Floor();
		}
		yield break;
	}
	public void SetGrid_Wall(bool flag)
	{
		base.StartCoroutine(this.SetGridWall(flag));
	}
	/// <summary>
	/// Works like SetGridFloor but for walls. A rebuild here can also add floor grids, and it is
	/// skipped while any wall grid exists.
	/// </summary>
	private global::System.Collections.IEnumerator SetGridWall(bool flag)
	{
		yield return new global::UnityEngine.WaitForSeconds(0.1f);
		if (flag)
		{
			if (this.wallGrids.Count < 1)
			{
				this.CreateObjectGrid(ObjectManager.instance.attachObject);
			}
		}
		else
		{
			this.RemoveGrid_Wall();
		}
		yield break;
	}
	/// <summary>
	/// Returns the outline colour of the first FCFIELDTILE entry for the given placement location,
	/// or Color.clear when no entry matches.
	/// </summary>
	public global::UnityEngine.Color GetGridColor(global::ZenteDex.GameData.Type_ItemPlaceLocateType locateType)
	{
		global::System.Collections.Generic.List<global::ZenteDex.GameData.DBC_FlatColorData> colorDatas = global::ZenteDex.GameData.DBC_FlatColorData.GetAll();
		foreach (global::ZenteDex.GameData.DBC_FlatColorData colorData in colorDatas)
		{
			if (colorData.fc_PlaceLocate == locateType && colorData.fc_Type == global::ZenteDex.GameData.Type_FlatColorType.FCFIELDTILE)
			{
				return this.ConvertColor(colorData.fc_OutlineColorR, colorData.fc_OutlineColorG, colorData.fc_OutlineColorB, colorData.fc_OutlineColorA);
			}
		}
		return global::UnityEngine.Color.clear;
	}
	/// <summary>
	/// Maps channel values from 0–255 to Unity's 0–1 range: (255, 128, 0, 255) gives (1, about
	/// 0.502, 0, 1). Values outside 0–255 are not clamped.
	/// </summary>
	public global::UnityEngine.Color ConvertColor(int r, int g, int b, int a)
	{
		return new global::UnityEngine.Color((float)r / 255f, (float)g / 255f, (float)b / 255f, (float)a / 255f);
	}
	
	private string MatPath = "Etc/";
	private global::UnityEngine.Material lineMat;
	public global::tk2dCamera camera;
	public global::UnityEngine.Color floorColor;
	public global::UnityEngine.Color wallColor;
	/// <summary>
	/// Width given to the VectorLine in every drawer here.
	/// </summary>
	private float lineWidth = 1f;
	/// <summary>
	/// Palette that GetRandomColor picks from.
	/// </summary>
	private global::UnityEngine.Color[] colors = new global::UnityEngine.Color[]
	{
		global::UnityEngine.Color.red,
		global::UnityEngine.Color.blue,
		global::UnityEngine.Color.green,
		global::UnityEngine.Color.magenta,
		global::UnityEngine.Color.yellow
	};
	/// <summary>
	/// Registered area grids; init creates the list and only RemoveGrid_Floor empties it.
	/// </summary>
	private global::System.Collections.Generic.List<global::UnityEngine.GameObject> floorGrids;
	private global::System.Collections.Generic.List<global::UnityEngine.GameObject> wallGrids;
	/// <summary>
	/// Each entry holds the four quadrant lines from one DrawFieldGrid call.
	/// </summary>
	private global::System.Collections.Generic.List<global::UnityEngine.GameObject[]> fieldGrids;
}
