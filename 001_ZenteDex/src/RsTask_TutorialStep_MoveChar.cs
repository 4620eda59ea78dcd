/*
 * Tutorial step that moves either the player character or a tutorial-spawned NPC, to a fixed tile
 * or next to a placed object, and then waits waitDelay seconds. NPCs are looked up in
 * RsTutorialManager.TutorialNPCList by NPC_Id, where the spawn step registers them. If the NPC is
 * not there, nothing moves and only the delay runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;   

[System.Serializable]
[RsTaskTitleAttribute("캐릭터 이동")]
public class RsTask_TutorialStep_MoveChar : RsTask_TutorialStep
{

    /// <summary>
    /// Passed to MoveNPC for both kinds of move.
    /// </summary>
    public bool IsTeleport;
    
    public TTargetType moveTargetType;
    public TMoveType   moveType;

    public int NPC_Id;
    public int OriginCoord_X;
    public int OriginCoord_Y;
    public int MoveToCoord_X;
    public int MoveToCoord_Y;

    public int targetItemId;

    /// <summary>
    /// Seconds to wait after the move coroutine finishes, or after no move when no handler was
    /// found.
    /// </summary>
    public float waitDelay;


    override public IEnumerator _DoTask(RsProgressPrint print)
    {
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            RsDebug.Log(eRsDebug.ByTed, "{0} / ignoreUntilNextSavePoint : {1}", GuiTitle(), RsTutorialManager.GET.ignoreUntilNextSavePoint);
            yield return new WaitForEndOfFrame();
            yield break;
        }

        RsDebug.Log(eRsDebug.ByTed, "Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());

        RsObjectHandler objHandler = null;
        if (moveTargetType == TTargetType.PLAYER)
        {
            objHandler = RsObjectHandler.UniqueRoomCharHandler;
        }
        else if (moveTargetType == TTargetType.NPC)
        {
            RsNPCAICtrl ctrl;
            if(RsTutorialManager.GET.TutorialNPCList.TryGetValue(NPC_Id, out ctrl))
            {
                objHandler = ctrl.objHandler;
            }    
        }


        if (objHandler != null)
        {
            if (moveType == TMoveType.POSITION)
            {
                TileCoord pos = new TileCoord(MoveToCoord_X, MoveToCoord_Y);
                // Yields until MoveNPC finishes, so the delay below starts after the move.
                yield return StartCoroutine(objHandler.MoveNPC(pos, IsTeleport));
            }

            else if (moveType == TMoveType.TO_OBJECT)
            {
                yield return StartCoroutine(MoveToItem(objHandler, targetItemId));
            }
        }

        yield return new WaitForSeconds(waitDelay);
    }


    /// <summary>
    /// Picks a random placed object with the item id and tries the neighbour tiles (x+1,y), (x,y+1)
    /// and (x-1,y-1) in that order. For a target at (5,5), the tiles tried are (6,5), (5,6) and
    /// (4,4). If none is walkable, or the item id is 0, or nothing is placed, the character does
    /// not move.
    /// </summary>
    public IEnumerator MoveToItem(RsObjectHandler MyChar, int itemId)
    {
        if (itemId != 0)
        {
            List<RsPlacementObject> list = ObjectManager.instance.GetFurnituresByItemId(itemId);

            if (list.Count > 0)
            {
                // Unity's integer Range excludes the maximum, so the index falls between 0 and
                // Count-1.
                int randomId = UnityEngine.Random.Range(0, list.Count);
                TileCoord tCoord = list[randomId].MyCoord;

                TileCoord[] coords = new TileCoord[3];
                coords[0] = new TileCoord(tCoord.x + 1, tCoord.y);
                coords[1] = new TileCoord(tCoord.x, tCoord.y + 1);
                coords[2] = new TileCoord(tCoord.x - 1, tCoord.y - 1);

                // The character moves to the first walkable neighbour and stops there.
                for (int i = 0; i < coords.Length; ++i)
                {
                    if (RsFieldTileMgr.Get.PathFinder.IsWalkable(MyChar.CharObj.MyWalkableKind, coords[i]))
                    {
                        yield return StartCoroutine(MyChar.MoveNPC(coords[i], IsTeleport));
                        break;
                    }
                }
            }
        }
    }

    #region GuiFunctions
    public string GuiTitle()
    {
        return "캐릭터 이동";
    }
    public override string GuiDesc()
    {
        return string.Format("{0}", " ");
    }
    #endregion
}
