/*
 * Tutorial step that spawns or despawns an NPC keyed by NPC_Id and keeps
 * RsTutorialManager.TutorialNPCList in step with it, which lets later steps such as the move step
 * find the NPC by id. Spawning an id already in the list does nothing, and so does despawning an
 * id that is not in it. In every case outside ignore mode, the step ends by waiting waitDelay
 * seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;   

[System.Serializable]
[RsTaskTitleAttribute("NPC 생성, 삭제")]
public class RsTask_TutorialStep_NPCSpawn : RsTask_TutorialStep
{
    public TSpawnType spawnType;
    public int NPC_Id;
    public int SpawnCoord_X;
    public int SpawnCoord_Y;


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
        if (spawnType == TSpawnType.SPAWN)
        {
            // The check keeps the dictionary Add below from receiving a duplicate key and skips a
            // second spawn.
            if (!RsTutorialManager.GET.TutorialNPCList.ContainsKey(NPC_Id))
            {
                RsObjectHandler currentNPCHandler = null;
                TileCoord SpawnCoord = new TileCoord(SpawnCoord_X, SpawnCoord_Y);
                // Spawned under the parent of the tutorial manager's root transform at the origin,
                // then moved to the spawn tile.
                currentNPCHandler = ObjectPoolManager.instance.SpawnNPCHandler(RsTutorialManager.GET.transform.root.parent, Vector3.zero);

                currentNPCHandler.DisplayType = RsObjectHandler.eDisplay.Npc;
                currentNPCHandler.DisplayNpcID = NPC_Id;
                currentNPCHandler.transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(SpawnCoord, eRsFieldZValue.Zero);

                currentNPCHandler.SpawnObject();
                RsNPCAICtrl aiCtrl = currentNPCHandler.GetComponent<RsNPCAICtrl>();
                // Without an RsNPCAICtrl component, the NPC still appears but is not registered,
                // so later steps cannot move or despawn it by id.
                if (aiCtrl != null)
                {
                    RsTutorialManager.GET.TutorialNPCList.Add(NPC_Id, aiCtrl);
                }
            }
        }

        else if(spawnType == TSpawnType.DESPAWN)
        {
            RsNPCAICtrl aiCtrl;
            if (RsTutorialManager.GET.TutorialNPCList.TryGetValue(NPC_Id, out aiCtrl))
            {
                aiCtrl.DeSpwanSelf_Tutorial();
                // Removing the entry lets the same NPC_Id be spawned again later.
                RsTutorialManager.GET.TutorialNPCList.Remove(NPC_Id);
            }
        }

        yield return new WaitForSeconds(waitDelay);
    }

    #region GuiFunctions
    public string GuiTitle()
    {
        return "NPC 생성, 삭제";
    }
    public override string GuiDesc()
    {
        return string.Format("{0}", " ");
    }
    #endregion
}
