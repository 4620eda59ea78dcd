/*
 * Holds one NPC's group of AI steps as a scene component, loads the steps from DBC data and
 * converts the group to and from its DBC record. NpcAIDataDic and nodeDic share the same AI ID
 * keys: every add or remove touches both, because the gizmo code reads nodeDic for each key of
 * NpcAIDataDic. In the editor, OnDrawGizmosSelected draws the path between move and spawn nodes,
 * then writes each node's world position back into its AI step as a tile coordinate. The tile and
 * NPC managers are found lazily, from the scene in edit mode and from the singletons in play mode.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;

public class RsNPCAIDataGroup : RsNpcBase
{
    /// <summary>
    /// Key of this group in RsNPCManager.NpcAIDataGroupDic; AI IDs made by GetNewAIID start at this
    /// value plus one.
    /// </summary>
    public int AIGroupId;
    public ZenteDex.GameData.Type_AITargetType AITargetType = Type_AITargetType.NPCVISIT;
    /// <summary>
    /// NPC whose GF level gates this group in IsAvailableAI and in the manager's auto spawn.
    /// </summary>
    public int OwnerNPCId;

    //---- Condition ----
    // GF 레벨
    public int NpcGFMinLv = 1;
    /// <summary>
    /// The level range is inclusive; a minimum and maximum of 0 together mean no level limit in
    /// IsAvailableAI.
    /// </summary>
    public int NpcGFMaxLv = 10;
    // 특정 도메인 활성화 여부 : List<int>
    public List<int> AICondition_ZoneOpenList = new List<int>();
    private bool _IsAvailableAI = false;

    /// <summary>
    /// The getter only ever sets the cached flag to true; once true, it stays true until the setter
    /// clears it. Example: with min 1 and max 10, level 10 passes and level 11 does not. With min 0
    /// and max 0, any level passes.
    /// </summary>
    public bool IsAvailableAI
    {
        get
        {
            var lvl = RsGlobalUserMgr.Get.MyData.GFInfo.GetGFLevelByNPCId(OwnerNPCId);
            if ((lvl >= NpcGFMinLv && lvl <= NpcGFMaxLv) ||
                (NpcGFMinLv == 0 && NpcGFMaxLv == 0))
            {
                _IsAvailableAI = true;
            }
            return _IsAvailableAI;
        }
        set {_IsAvailableAI = value;}
    }

    /// <summary>
    /// Filled from the DBC record by SetByDB; ConvertToDBCData writes its ID list from NpcAIDataDic
    /// keys instead.
    /// </summary>
    public List<int> NPCAIDataId_List = new List<int>();
    public Dictionary<int, RsNPCAIData> NpcAIDataDic = new Dictionary<int, RsNPCAIData>();

    protected RsFieldTileMgr mTileMgr = null;
    /// <summary>
    /// Cached after the first non-null lookup. In edit mode it tries the parent objects first, then
    /// any loaded instance; in play mode it uses the global singleton.
    /// </summary>
    public RsFieldTileMgr MyTileMgr
    {
        get
        {
            if (mTileMgr == null)
            {
                if (!Application.isPlaying)
                {
                    mTileMgr = gameObject.GetComponentInParent<RsFieldTileMgr>();
                    if (mTileMgr == null)
                    {
                        RsFieldTileMgr[] Mgr = Resources.FindObjectsOfTypeAll<RsFieldTileMgr>();
                        if (Mgr != null && Mgr.Length > 0)
                        {
                            mTileMgr = Mgr[0];
                        }
                    }
                }
                else
                {
                    mTileMgr = RsFieldTileMgr.Get;
                }
            }
            return mTileMgr;
        }
    }

    protected RsNPCManager mNPCManager = null;
    /// <summary>
    /// Same lookup order as MyTileMgr, but an instance found by the fallback search in edit mode
    /// also has its NPC data reload started.
    /// </summary>
    public RsNPCManager MyNPCManager
    {
        get
        {
            if (mNPCManager == null)
            {
                if (!Application.isPlaying)
                {
                    mNPCManager = gameObject.GetComponentInParent<RsNPCManager>();
                    if (mNPCManager == null)
                    {
                        RsNPCManager[] Mgr = Resources.FindObjectsOfTypeAll<RsNPCManager>();
                        if (Mgr != null && Mgr.Length > 0)
                        {
                            mNPCManager = Mgr[0];
                            mNPCManager.initNpcDatas();
                        }
                    }
                }
                else
                {
                    mNPCManager = RsNPCManager.Get;
                }
            }
            return mNPCManager;
        }
    }

    /// <summary>
    /// Editor node position per AI ID, in world space; must hold a key for every AI in NpcAIDataDic
    /// or UpdateNpcAIDataNodes throws.
    /// </summary>
    public Dictionary<int,Vector2> nodeDic = new Dictionary<int,Vector2>();
 
    public List<int> nodes
    {
        // Returns a new list on each read, so changing it does not change nodeDic.
        get { return new List<int>(nodeDic.Keys); }
    }

    public string pathName = string.Empty;
    public string initialName = string.Empty;
    public Color pathColor = Color.cyan;
	public bool initialized;
	

	void Start()
	{
	}

	void Update()
	{
	}

    void OnEnable()
    {
    }

	public void RemoveSelf()
	{
        // Unregisters from the manager before destroying, so the manager's dictionary never points
        // to a destroyed group.
        MyNPCManager.NpcAIDataGroupDic.Remove(AIGroupId);
        DestroyImmediate(gameObject);
    }

    public void AddNewAI()
    {
        
        // Throws if this group is not registered with the manager under AIGroupId, since
        // GetNewAIID indexes the manager's dictionary directly.
        var newID = MyNPCManager.GetNewAIID(AIGroupId);
        var NpcAIData = new RsNPCAIData(newID);

        NpcAIData.AIGroupID = AIGroupId;
        NpcAIDataDic.Add(newID, NpcAIData);

        // Any stale node under the new ID is replaced, and the node starts at the origin until it
        // is dragged in the editor.
        if (nodeDic.ContainsKey(newID))
        {
            nodeDic.Remove(newID);
            nodeDic.Add(newID, new Vector2(0,0));
        }
        else
        {
            nodeDic.Add(newID, new Vector2(0,0));
        }
    }

	
	public void LoadAIData()
	{
        // Adds only IDs not already present, so repeated calls do not duplicate steps or move
        // existing nodes.
        List<DBC_NPCAIData> dbData = DBC_NPCAIData.GetAll(AIGroupId);
        if (dbData != null)
        {
            for (int i = 0; i < dbData.Count; i++)
            {
                RsNPCAIData npcAIData = new RsNPCAIData();
                npcAIData.SetByDB(dbData[i]);
                if (!NpcAIDataDic.ContainsKey(npcAIData.AIID))
                {
                    NpcAIDataDic.Add(npcAIData.AIID, npcAIData);
                }

                if (!nodeDic.ContainsKey(npcAIData.AIID))
                {
                    // A new node is placed at the world position of the step's stored tile
                    // coordinate.
                    var nodePos = MyTileMgr.GetWorldPosByTileCoord(npcAIData.Move_Point_TileCoord, eRsFieldZValue.Zero);
                    nodeDic.Add(npcAIData.AIID, nodePos);
                }
            }
        }
	}

    public void SetNPCIdToAIData()
    {
        foreach (int key in NpcAIDataDic.Keys)
        {
            NpcAIDataDic[key].AIGroupID = AIGroupId;
        }
    }

    public RsNPCAIData GetNPCAIData(int id)
    {
        if (NpcAIDataDic.ContainsKey(id))
        {
            return NpcAIDataDic[id];
        }
        return null;
    }

    /// <summary>
    /// Removes from both dictionaries together to keep their keys matched.
    /// </summary>
    public void RemoveAIData(int aiID)
    {
            NpcAIDataDic.Remove(aiID);
            nodeDic.Remove(aiID);
    }

    public void ResetAIGroup()
    {
        NpcAIDataDic.Clear();
        nodeDic.Clear();
    }

    /// <summary>
    /// The AI ID list is taken from the loaded steps, not from NPCAIDataId_List.
    /// </summary>
    public DBC_NPCAIDataGroup ConvertToDBCData()
    {
        DBC_NPCAIDataGroup data = new DBC_NPCAIDataGroup()
        {
            AIGroupId = AIGroupId,
            AITargetType = (int)AITargetType,
            NPCId = OwnerNPCId,
            NpcGFMinLv = NpcGFMinLv,
            NpcGFMaxLv = NpcGFMaxLv,
            AICondition_ZoneOpenListArray = AICondition_ZoneOpenList.ToArray(),
            NPCAIDataId_ListArray = NpcAIDataDic.Keys.ToArray()
        };
        return data;
    }

    public void SetByDB(DBC_NPCAIDataGroup data)
    {
        AIGroupId = data.AIGroupId;
        AITargetType = (Type_AITargetType)data.AITargetType;
        OwnerNPCId = data.NPCId;
        NpcGFMinLv = data.NpcGFMinLv;
        NpcGFMaxLv = data.NpcGFMaxLv;
        // Copies the arrays into new lists; the steps themselves are not loaded here, so
        // LoadAIData must run before NpcAIDataDic is filled.
        AICondition_ZoneOpenList = new List<int>(data.AICondition_ZoneOpenListArray);
        NPCAIDataId_List = new List<int>(data.NPCAIDataId_ListArray);
    }



	void OnDrawGizmosSelected()
	{
		if (enabled)
		{
            if (nodes.Count>0)
            {
                DrawPath(nodes.ToArray(), pathColor);
                // Runs after drawing, so moving nodes in the scene view updates the steps'
                // Move_Point_TileCoord.
                UpdateNpcAIDataNodes();                
            }
		}
	}

    void UpdateNpcAIDataNodes()
    {
        foreach (int aiKey in NpcAIDataDic.Keys)
        {
            NpcAIDataDic[aiKey].Move_Point_TileCoord = MyTileMgr.GetTileCoordByWorldPos(nodeDic[aiKey], true);
        }
    }

	/// <summary>
	/// Uses straight segments only; the curve branch in DrawPathHelper is not reached from here.
	/// </summary>
	public void DrawPath(int[] pathKeys, Color color)
	{
		if (pathKeys.Length > 0)
		{
			DrawPathHelper(pathKeys, color, DrawPathType.NORMAL);
		}
	}
	
	void DrawPathHelper(int[] pathKeys, Color color, DrawPathType method)
	{
        List<Vector2> pathNodeVec = new List<Vector2>();

        // 없는 값 제외한 Vec 리스트
        for (int i = 0; i < pathKeys.Length; i++)
        {
            // Only move and spawn steps are drawn; other step types and IDs without data are
            // skipped, and fewer than two kept points draw nothing.
            if (NpcAIDataDic.ContainsKey(pathKeys[i]))
            {
                var aiType = NpcAIDataDic[pathKeys[i]].AIType;
                if (aiType == eRsNPCAItype.MoveToPoints || aiType == eRsNPCAItype.NPCSpwan)
                {
                    pathNodeVec.Add(nodeDic[pathKeys[i]]);
                }
                            
            }            
        }

		if (method == DrawPathType.NORMAL)
	    {
		    for (int k = 0; k < pathNodeVec.Count - 1; k++)
		    {
                Vector3 v1 = pathNodeVec[k];
                Vector3 v2 = pathNodeVec[k + 1];
                
                Gizmos.color = color;
                Gizmos.DrawLine(v1, v2);
		    }
	    }
	    else
	    {
            // 컨트롤 포인트 생성
            var pts = PathControlPointGenerator(pathNodeVec.ToArray());

            Vector2 preV = Interp(pts, 0);
            
		    Gizmos.color = color;
            // Samples 20 points per path node along the curve, drawing a line from each sample to
            // the previous one.
            for (int k = 1, i = pathNodeVec.Count * 20; k <= i; k++)
		    {
                float u = (float)k / (float)i;

                Vector2 currV = Interp(pts, u);
			
			    if (method == DrawPathType.FLAT)
			    {
                    Gizmos.DrawLine(currV, preV);
			    }
			    else if (method == DrawPathType.HANDLES)
			    {
                    Debug.LogError("iTween Error: Drawing a path with Handles is temporarily disabled because of compatability issues with Unity 2.6!");
			    }
			    preV = currV;
		    }
	    }
	}

    Vector2[] PathControlPointGenerator(Vector2[] path)
	{
        Vector2[] suppliedPath;
        Vector2[] vector2s;
		
	    //create and store path points:
        suppliedPath = path;
		
	    //populate calculate path;
	    int offset = 2;
        // Pads the path with one control point at each end. Example: (0,0),(1,0) gives
        // (-1,0),(0,0),(1,0),(2,0), each end point mirrored across its neighbour.
        vector2s = new Vector2[suppliedPath.Length + offset];
        Array.Copy(suppliedPath, 0, vector2s, 1, suppliedPath.Length);
		
	    //populate start and end control points:
	    vector2s[0] = vector2s[1] + (vector2s[1] - vector2s[2]);
        vector2s[vector2s.Length - 1] = vector2s[vector2s.Length - 2] + (vector2s[vector2s.Length - 2] - vector2s[vector2s.Length - 3]);
		
		//is this a closed, continuous loop? yes? well then so let's make a continuous Catmull-Rom spline!
		if(vector2s[1] == vector2s[vector2s.Length-2]){
            Vector2[] openPath = new Vector2[vector2s.Length];
            Array.Copy(vector2s, openPath, vector2s.Length);
			openPath[0] = openPath[openPath.Length-3];
			openPath[openPath.Length-1] = openPath[2];
			vector2s = new Vector2[openPath.Length];
            Array.Copy(openPath, vector2s, openPath.Length);
		}
	    return(vector2s);
	}

	//Calculate points for drawing Curve:
	Vector2 Interp(Vector2[] pts, float t)
	{
        // Catmull-Rom interpolation over the padded points; c is the number of segments. Example
        // with 6 points: c=3, t=0.5 gives segment a=1, b=0.5; t=1 clamps a to 2, b=1, and returns
        // pts[4], the last real point.
        int c = pts.Length - 3;
        int a = Mathf.Min(Mathf.FloorToInt(t * c), c - 1);
        float b = t * c - a;
        Vector2 u = pts[a];
        Vector2 v = pts[a + 1];
        Vector2 w = pts[a + 2];
        Vector2 x = pts[a + 3];
        return 0.5f * ((-u + 3f * v - 3f * w + x) * (b * b * b)
            + (2f * u - 5f * v + 4f * w - x) * (b * b) + (-u + w) * b + 2f * v);
	}
}
