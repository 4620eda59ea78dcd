/*
 * Drives an NPC through a chain of AI steps taken from an RsNPCAIDataGroup. StartNPCAI launches
 * the PlayNPCAI coroutine, which runs each step (spawn wait, walk to a tile, walk beside a
 * furniture item, or offer a timed talk button) and then follows the step's next AI id; an id of 0
 * ends the chain and despawns the NPC. Clicks can stop the chain and restart it at a touch-link
 * id, while quest-spawned NPCs only open quest info. The coroutine, StopNPCAI, the click handlers
 * and Update share cAIData, isStart, goNextAI, the talk button object and the click flag.
 * PlayQuestNPCOutAI sets StartedExit, which blocks new chains, and walks the NPC out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameData;

public class RsNPCAICtrl : MonoBehaviour
{
	/// <summary>
	/// Cached manager, filled lazily by MyNPCManager.
	/// </summary>
	protected RsNPCManager mNPCManager = null;
    public RsObjectHandler objHandler;
    /// <summary>
    /// When true, OnClickNPC only opens quest info for mQuestId, and DeSpwanSelf also removes this
    /// NPC from the manager's quest list.
    /// </summary>
    public bool isSpwanByQuest = false;
    public int mQuestId = 0;
    
    public int StartAIID;
    public List<string> AIGroupNames = new List<string>();
    /// <summary>
    /// Copied into isStart once PlayNPCAI's loops finish.
    /// </summary>
    public bool isLoop = false;   

    public GameObject TalkBtnPos;
    public GameObject ActionPos;

    public RsNPCAIDataGroup cAIDataGroup;

    /// <summary>
    /// Set from Talk_RestTime before CheckReplyTalk runs; Update zeroes it once the popup reports a
    /// reply.
    /// </summary>
    private float talk_restTime = 0.0f;
    /// <summary>
    /// Inner-loop flag of PlayNPCAI, cleared by StopNPCAI and by a step whose next id is 0.
    /// </summary>
    private bool goNextAI = true;

    // Wandering Info
    public RsSkelAnimWanderInfo WanderInfo = null;

    /// <summary>
    /// Set by PlayQuestNPCOutAI; while true, PlayNPCAI runs nothing and quest clicks are ignored.
    /// OnEnable resets it.
    /// </summary>
    private bool StartedExit = false;

	/// <summary>
	/// In edit mode it looks for the manager in the parents first, then takes the first
	/// RsNPCManager Resources can find. In play mode it uses RsNPCManager.Get. A null result is not
	/// cached, so the search repeats on the next access.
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
						// 기본 적으로 'RsNPCManager' 의 스크립트는 NPCManager에 바로 붙어 있기 때문에
						// 상위 NPCManager를 불러오지 못하면 에디터 모드에서 'RsNPCManager'가 바로 갱신이 안됨.
						// 따라서 찾지 못하면 찾는 방법도 부정확하지만 시도함.
						RsNPCManager[] findsNPCManger = Resources.FindObjectsOfTypeAll<RsNPCManager>();
						if (findsNPCManger != null && findsNPCManger.Length > 0)
						{
							mNPCManager = findsNPCManger[0];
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
	
	public string NPCName
	{
		get
		{
			// Looks the name up by objHandler.DisplayNpcID, so objHandler must already be set by
			// OnEnable.
			return DBC_NpcData.GetData(objHandler.DisplayNpcID, true).NpcName;
		}
	}

    /// <summary>
    /// Re-fetches the handler on every enable and clears StartedExit, so a re-enabled object can
    /// run AI again.
    /// </summary>
    void OnEnable()
    {
        // Save Component
        objHandler = this.GetComponent<RsObjectHandler>();
        
        StartedExit = false;
    }


    // NPC 클릭시
    public void OnClickNPC()
    {
        // Quest NPCs never change their AI chain on click. They open quest info unless the exit
        // has begun or mQuestId is 0.
        if( isSpwanByQuest )
        {
            if (!StartedExit && mQuestId != 0)
            {
                RsUIMode.WindowQuestMain.SetQuestInfo(mQuestId);
            }
            return;
        }

        // cAIData is null when no step is running, so the click is ignored.
        if (cAIData == null)
            return;

        // A MoveToPoints step uses Move_TouchLinkAIID and every other step type uses
        // Totarget_TouchLinkAIID; 0 means the click does nothing. The running chain is stopped
        // first so only one PlayNPCAI drives the NPC.
        if (CurrentAIType == eRsNPCAItype.MoveToPoints)
        {
            if (cAIData.Move_TouchLinkAIID != 0)
            {
                StopNPCAI();
                StartNPCAI(cAIDataGroup, cAIData.Move_TouchLinkAIID);
            }
        }
        else
        {
            if (cAIData.Totarget_TouchLinkAIID != 0)
            {
                StopNPCAI();
                StartNPCAI(cAIDataGroup, cAIData.Totarget_TouchLinkAIID);
            }
        }        
    }
    
    // NPC AI 를 실행 합니다.
    public void StartNPCAI(RsNPCAIDataGroup MyAIDataGroup, int mStartAIId)
    {
        cAIDataGroup = MyAIDataGroup;
        
        // Without a handler the group is stored but no coroutine starts; mCorutine keeps only the
        // latest handle.
        if (objHandler != null)
        {
            mCorutine = StartCoroutine(PlayNPCAI(MyAIDataGroup, mStartAIId));
        }
    }

    // NPC AI 를 중지 시킵니다.
    public void StopNPCAI()
    {
        RsDebug.Log(eRsDebug.ByTed, "RsAICtrl : StopNPCAI");
        // Clears both loop flags, stops the coroutine, halts movement, closes the talk popup and
        // removes the talk button.
        if (objHandler != null)
        {
            isStart = false;
            goNextAI = false;
            if (mCorutine != null)
            {
                StopCoroutine(mCorutine);
            }

            objHandler.StopMoveNPC();

            RsUIMode.WindowPopupNPCTalk.Close();
            RemoveTalkButton();  
        }
    }

    Coroutine mCorutine = null;
    public bool isStart = false;    
    RsNPCAIData cAIData = null;
    bool isShowTalkButton = false;
    /// <summary>
    /// For a quest NPC it removes the list entry holding this controller and asks the manager to
    /// play the next quest NPC. In every case it then removes the talk button, despawns the
    /// handler's object and destroys this GameObject after 0.3 seconds.
    /// </summary>
    public void DeSpwanSelf()
    {
        if (isSpwanByQuest && MyNPCManager.SpwanedQuestNPCList.ContainsValue(this))
        {
            MyNPCManager.SpwanedQuestNPCList.RemoveAt(MyNPCManager.SpwanedQuestNPCList.IndexOfValue(this));
            RsDebug.Log(eRsDebug.ByTed, " 스폰 해제 : PlayNextQuestNPCAI {0}", objHandler.CharObj.name);
            // The coroutine is started on the manager because coroutines running on this object
            // stop when it is destroyed.
            MyNPCManager.StartCoroutine(MyNPCManager.PlayNextQuestNPCAI());
        }
        RemoveTalkButton();
        
        RsDebug.Log(eRsDebug.ByTed," DeSpwanSelf : ", objHandler.CharObj.name);
        if (objHandler != null)
        {            
            objHandler.DespawnObject(false);
        }

        DestroyObject(this.gameObject, 0.3f);
    }
    
    /// <summary>
    /// Skips the quest-list update and the talk button removal that DeSpwanSelf does.
    /// </summary>
    public void DeSpwanSelf_Tutorial()
    {
        objHandler.DespawnObject(false);
        DestroyObject(this.gameObject, 0.3f);
    }
    
    /// <summary>
    /// AI id of the Talking step whose button is showing; OnTalkButtonClick looks it up in
    /// NpcAIDataDic.
    /// </summary>
    int AIID_ForTalk = 0;
    eRsNPCAItype CurrentAIType;

    /// <summary>
    /// Runs the chain from mStartAIId. Each pass of the inner loop applies the step's camera
    /// setting, performs the step by type, waits 0.5 seconds and then picks the next id. If the
    /// start id is not in the group, cAIData is null and nothing runs.
    /// </summary>
    IEnumerator PlayNPCAI(RsNPCAIDataGroup MyAIDataGroup, int mStartAIId)
    {
        // Once the exit walk has begun, it waits one frame and ends without touching the NPC.
        if (StartedExit)
        {
            yield return new WaitForEndOfFrame();
            yield break;
        }

        isStart = true;

        if (MyNPCManager == null)
            mNPCManager = RsNPCManager.Get;

        cAIData = MyAIDataGroup.GetNPCAIData(mStartAIId);

        if (cAIData != null)
        {
            bool hasItem = false;
            // Both loops end together when a step's next id is 0, because that branch clears
            // goNextAI and isStart at once.
            while (isStart)
            {
                goNextAI = true;

                while (goNextAI)
                {
                    // apply Camera Control
                    if (CameraCtrl.instance != null)
                    {
                        // Camera follow is set per step and is turned off during crafting,
                        // furniture edit or skin edit mode. When not following, the offset is
                        // zeroed and the zoom limit is put back to 0.77.
                        bool isAttatchCamera = cAIData.isAttatchCamera;
                        // 아이템 정리, 커스터마이징 할때는 카메라가 붙으면 이동할 수 없음
                        if (isAttatchCamera)
                        {
                            if ((RsUIMode.WindowCraftingDetail != null && RsUIMode.WindowCraftingDetail.isCraftingMode) ||//old때 코드.
                                ObjectManager.instance.isEditMode || ObjectManager.instance.isSkinEditMode)
                            {
                                isAttatchCamera = false;
                            }
                        }

                        if (isAttatchCamera)
                        {
                            CameraCtrl.instance.followTarget = MyNPCManager.GetCurrentNPC();
                            CameraCtrl.instance.startFollowTarget = true;
                            CameraCtrl.instance.mOffset = new Vector2(cAIData.CameraOffset_X, cAIData.CameraOffset_Y);
                            // A ZoomFactor of 0 leaves the previous zoom limit in place.
                            if (cAIData.ZoomFactor != 0f)
                            {
                                CameraCtrl.instance.followTargetZoomfactorMax = cAIData.ZoomFactor;
                            }
                        }
                        else
                        {
                            CameraCtrl.instance.followTarget = null;
                            CameraCtrl.instance.startFollowTarget = false;
                            CameraCtrl.instance.mOffset = Vector2.zero;
                            CameraCtrl.instance.followTargetZoomfactorMax = 0.77f;
                        }
                    }
                    

                    // Check Type
                    CurrentAIType = (eRsNPCAItype)cAIData.AIType;
                    // Move_ArriveRestTime is the wait for every step type, and for Talking steps
                    // it is also the talk button's timeout.
                    float delay = cAIData.Move_ArriveRestTime;

                    if (CurrentAIType == eRsNPCAItype.NPCSpwan)
                    {
                        isShowTalkButton = false;
                        // A spawn step only waits, then moves on to its next id.
                        yield return new WaitForSeconds(delay);
                    }
                    else if (CurrentAIType == eRsNPCAItype.MoveToPoints)
                    {
                        isShowTalkButton = false;
                        TileCoord coord = cAIData.Move_Point_TileCoord;
                        RsDebug.Log(eRsDebug.ByTed, "1 AI : MoveToPoints : M {0} / T {1}", objHandler.CharObj.GetFirstTileCoordinate(), coord.ToString());

                        // The move is awaited, so the arrive text, animation and wait start only
                        // after the NPC reaches the tile.
                        yield return StartCoroutine(objHandler.MoveNPC(coord, false));

                        // Play anim...
                        RsDebug.Log(eRsDebug.ByTed, "{0} 이동 완료 / 좌표 : {1}", objHandler.CharObj.name, coord.ToString());

                        // An empty arrive text means no popup; the text shown follows the current
                        // language.
                        if (cAIData.Move_ArriveText != string.Empty)
                        {
                            RsUIMode.WindowPopupNPCTalk.TalkArrive(
                                NPCName,
                                cAIData,
                                CalcWorldToNgui(TalkBtnPos));
                            RsDebug.Log(eRsDebug.ByTed, "NPC Massage : " + cAIData.Move_ArriveText);
                        }

                        PlayRandomAnim(cAIData.Move_Anim_Names);

                        yield return new WaitForSeconds(delay);

                        RsUIMode.WindowPopupNPCTalk.Close();
                    }
                    else if( CurrentAIType == eRsNPCAItype.MoveToTarget)
                    {
                        // An item id of 0 does nothing here, which leaves hasItem false so the
                        // step continues with NoTarget_NextAIID.
                        if( cAIData.ToTarget_Obj_ItemID != 0 )
                        {
                            isShowTalkButton = false;

							List<RsPlacementObject> objs = ObjectManager.instance.GetFurnituresByItemId(cAIData.ToTarget_Obj_ItemID);
                            
                            if (objs.Count > 0)
                            {
                                hasItem = true;

                                // A random placed item is picked, and its three neighbours
                                // (x+1,y), (x,y+1) and (x-1,y-1) are tried in order. For an item
                                // at (4,7) these are (5,7), (4,8) and (3,6). Each walkable one is
                                // visited in turn, with arrive text, animation and the delay at
                                // each stop.
                                int randomId = Random.Range(0, objs.Count);
                                TileCoord tCoord = objs[randomId].MyCoord;
                                TileCoord[] coords = new TileCoord[] {
										new TileCoord(tCoord.x + 1, tCoord.y),new TileCoord(tCoord.x, tCoord.y + 1),new TileCoord(tCoord.x - 1, tCoord.y -1) };// 물건을 반드시 두고 있다는 보장이 없음.
                                
                                for (int i = 0; i < coords.Length; i++)
                                {                                                                        
                                    
                                    // Walkability is checked for the NPC's own walkable kind.
                                    if (RsFieldTileMgr.Get.PathFinder.IsWalkable(objHandler.CharObj.MyWalkableKind, coords[i]))
                                    {
                                        yield return StartCoroutine(objHandler.MoveNPC(coords[i], false));

                                        if (cAIData.Move_ArriveText != string.Empty)
                                        {                                            
                                            RsUIMode.WindowPopupNPCTalk.TalkArrive(NPCName, cAIData, CalcWorldToNgui(TalkBtnPos));
                                            RsDebug.Log("NPC Massage : " + cAIData.Move_ArriveText);
                                        }

                                        PlayRandomAnim(cAIData.Move_Anim_Names);

                                        yield return new WaitForSeconds(delay);

                                        RsUIMode.WindowPopupNPCTalk.Close();
                                    }



                                }
                            }
                            else
                            {
                                hasItem = false;
                            }

                        }
  
                    }
                    else if (CurrentAIType == eRsNPCAItype.Talking)
                    {
                        RsDebug.Log("eRsNPCAItype.Talking");
                        // The button's gauge runs for delay seconds, and the step's id is kept so
                        // the click can open its question.
                        isShowTalkButton = ShowTalkButton(delay);

                        AIID_ForTalk = cAIData.AIID;
                        PlayRandomAnim(cAIData.Move_Anim_Names);

                        // Polling happens once a second, so with delay 3.5 the wait ends at the
                        // first check past 3.5 seconds, about 4 seconds in. A click is also only
                        // noticed at the next whole-second check.
                        yield return StartCoroutine(CheckTalkButtonClick(delay));

                        // After a click it waits up to Talk_RestTime for a reply in the popup; on
                        // timeout the button is removed.
                        if (isTalkButtonClick)
                        {
                            talk_restTime = cAIData.Talk_RestTime;
                            yield return StartCoroutine(CheckReplyTalk(talk_restTime));
                        }
                        else
                        {
                            isShowTalkButton = false;
                            RemoveTalkButton();
                        }

                        // Cleared so the next Talking step starts unclicked.
                        isTalkButtonClick = false;
                    }

                    // Fixed half-second pause between every pair of steps.
                    yield return new WaitForSeconds(0.5f);

                    if (cAIData != null)
                    {
                        int nextId = cAIData.Move_NextAIID;

                        // Set Next AI
                        if (CurrentAIType == eRsNPCAItype.Talking)
                        {
                            // A chosen reply supplies the next id and resets the popup's reply
                            // state. Otherwise the popup closes and Talk_NoReplyAIID is used.
                            if (RsUIMode.WindowPopupNPCTalk.GetReplyState() == true)
                            {
                                nextId = RsUIMode.WindowPopupNPCTalk.GetReplyAIID();
                                RsUIMode.WindowPopupNPCTalk.SetReplyState(false);
                            }
                            else
                            {
                                RsUIMode.WindowPopupNPCTalk.Close();
                                nextId = cAIData.Talk_NoReplyAIID;
                            }
                        }
                        else if( CurrentAIType == eRsNPCAItype.MoveToTarget )
                        {
                            // If no item was found, the chain goes to NoTarget_NextAIID; hasItem
                            // is reset so it does not carry into a later MoveToTarget step.
                            if( hasItem == false )
                            {
                                nextId = cAIData.NoTarget_NextAIID;
                            }
                            hasItem = false;
                        }

                        // Start Next AI
                        if (nextId != 0)
                        {
                            cAIData = null;
                            cAIData = MyAIDataGroup.GetNPCAIData(nextId);
                            goNextAI = true;
                        }
                        else
                        {
                            cAIData = null;
                            goNextAI = false;
                            isStart = false;

                            // 스폰 해제., 최적화를 위해서.., 게다가 퀘스트 완료는 없어져야죠...
                            // 나갈때도 마찬 가지로 없어져야 하기때문에...
                            // 그렇지 않으면 무한 퀘스트로 변해 버림.
                            DeSpwanSelf();
                        }
                    }
                }
            }

            isStart = isLoop;
        }
    }

    /// <summary>
    /// Stops wandering and any running chain, then sets StartedExit before starting the exit walk
    /// so that clicks cannot restart the AI.
    /// </summary>
    public void PlayQuestNPCOutAI(RsNPCAIData outAI)
    {
        if ( WanderInfo != null && WanderInfo.IsWanderMode == true)
        {
            WanderInfo.StopWandering();
        }

        if(isStart == true)
        {
            StopNPCAI();
        }

        StartedExit = true;
        StartCoroutine(StartQuestNPCOutAI(outAI));
    }

    /// <summary>
    /// Walks to a fixed tile, waits while the Quest_main window stays open (checked each frame),
    /// then walks to outAI's Move_Point_TileCoord and despawns. Of outAI, only its tile is read.
    /// </summary>
    IEnumerator StartQuestNPCOutAI(RsNPCAIData outAI)
    {
        yield return StartCoroutine(objHandler.MoveNPC(new TileCoord(3, 5), false));

        yield return new WaitForSeconds(0.5f);
        
        while( RsUIGlobalWindowMgr.Get.IsShowWindow( eRsWindowType.Quest_main ) )
        {
            yield return new WaitForEndOfFrame();
        }
        
        RsDebug.Log(eRsDebug.ByTed, "{0} 퇴장 시작", NPCName);

        if (objHandler != null)
        {
            TileCoord targetCoord = outAI.Move_Point_TileCoord;

            yield return StartCoroutine(objHandler.MoveNPC(targetCoord, false));

            cAIData = null;
            goNextAI = false;
            isStart = false;

            DeSpwanSelf();
        }
    }

    /// <summary>
    /// Picks an index in [0, count), so with three names it is 0, 1 or 2. An empty list gives
    /// Range(0,0), and the Count check stops indexing; an empty name plays nothing. Any exception,
    /// such as a null list, is logged as a warning so the AI coroutine keeps running.
    /// </summary>
    void PlayRandomAnim(List<string> NpcAnim)
    {
        try
        {
            int count = NpcAnim.Count;
            int Randomnumber = Random.Range(0, count);

            if (NpcAnim.Count > 0 && NpcAnim[Randomnumber].Length > 0)
            {
                objHandler.SettingStartAnimInfo(NpcAnim[Randomnumber], string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, false);
            }
        }
        catch (System.Exception e)
        {
            RsDebug.LogWarning(eRsDebug.ByTed, e.ToString());
        }
    }

    /// <summary>
    /// Checks every frame until the character's MyCoord equals target.
    /// </summary>
    IEnumerator WaitForMoveToPoint(TileCoord target)
    {
        bool isArrive = false;

        while (!isArrive)
        {
            if (objHandler.CharObj.MyCoord.Equals(target) == true)
            {
                isArrive = true;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }
	
	/// <summary>
	/// Resource name of the talk button prefab loaded from the UI bundle.
	/// </summary>
	string m_Name = "Panel_NPC_Talk_Btn";
	GameObject Prefab_TalkButton;
    /// <summary>
    /// Loads the prefab, places the button over TalkBtnPos in UI space and registers it with the
    /// manager as SpawnedTalkBtn. It then starts the button's timer gauge for delayTime seconds. It
    /// always returns true and needs an RsUIProgressTimer under the button.
    /// </summary>
    public bool ShowTalkButton(float delayTime)
    {
		Prefab_TalkButton = (GameObject)RsUtil.ResourcesLoad(m_Name, eBundleNameType.UI);

        TalkBtnPos_UI = CalcWorldToNgui(TalkBtnPos);
        TalkButtonObj = AddTalkButton(TalkBtnPos_UI);
		RsNPCManager.Get.SpawnedTalkBtn = TalkButtonObj;
        RsUIProgressTimer gaugeControl = TalkButtonObj.GetComponentInChildren<RsUIProgressTimer>();
        gaugeControl.MaxTime = delayTime;
        gaugeControl.StartTimer();

        

        return true;
    }

    GameObject TalkButtonObj = null;
    Vector3 TalkBtnPos_UI = new Vector3();

    RsUIButton talkButton;
    
    public GameObject AddTalkButton(Vector3 pos) 
    {
        GameObject go = null;

        // A new button goes under the parent of the top room window; an existing one is
        // reactivated and reused.
        if (TalkButtonObj == null)
        {
            // 최상위에 'Panel_Camera' 하위에 추가할 것임.
            go = NGUITools.AddChild(RsUIMode.WindowRoomTop.gameObject.transform.parent.gameObject, Prefab_TalkButton);	
        }
        else
        {
            go = TalkButtonObj;
            go.SetActive(true);
        }

		
        talkButton = go.GetComponentInChildren<RsUIButton>();
        go.transform.position = pos;

        // NGUI finds the callback by method name, so renaming OnTalkButtonClick breaks the click
        // hookup.
        EventDelegate onClick = new EventDelegate(this, "OnTalkButtonClick");
        EventDelegate.Add(talkButton.onClick, onClick);
        return go;
    }

    /// <summary>
    /// Destroys the button object; the chain moves on only through the click flag or the timeout.
    /// </summary>
    public void RemoveTalkButton()
    {
        if (TalkButtonObj != null)
        {
            NGUITools.Destroy(TalkButtonObj);
        }
    }

    /// <summary>
    /// Builds an NGUI delegate parameter bound to a member named "_value" on this component, with
    /// the given expected type.
    /// </summary>
    EventDelegate.Parameter MakeParameter(object _value, System.Type _type)
    {
        return new EventDelegate.Parameter()
        {
            obj = this,
            field = "_value",
            expectedType = _type
        };
    }


	/// <summary>
	/// Opens the question popup for the current Talking step at the button's position and removes
	/// the button. The click flag is set even when no Talking id is stored, which ends the wait in
	/// CheckTalkButtonClick.
	/// </summary>
	public void OnTalkButtonClick()
	{
		RsDebug.Log("--------- OnTalkButtonClick ----------- " + TalkBtnPos_UI.ToString() + " / AI ID: " + AIID_ForTalk);
		if (AIID_ForTalk != 0)
		{
			RsUIMode.WindowPopupNPCTalk.TalkAsk(
				NPCName,
				cAIDataGroup.NpcAIDataDic[AIID_ForTalk],
				TalkBtnPos_UI);

			RemoveTalkButton();
		}
		isTalkButtonClick = true;
	}
	
    bool isTalkButtonClick = false;
    IEnumerator CheckTalkButtonClick(float delay)
    {
        float startTime = Time.time;

        while (isTalkButtonClick == false)
        {
            yield return new WaitForSeconds(1);

            if (isTalkButtonClick == true || startTime + delay < Time.time)
            {
                RsDebug.Log("=========== Talk 버튼 클릭 확인 ========= ");
                yield return new WaitForEndOfFrame();
                break;
            }
        }
    }

    /// <summary>
    /// Polls the popup's reply state once a second, ending on a reply or once delay seconds have
    /// passed.
    /// </summary>
    IEnumerator CheckReplyTalk(float delay)
    {
        float startTime = Time.time;

        while (RsUIMode.WindowPopupNPCTalk.GetReplyState() == false)
        {
            RsDebug.Log("Timer : " + Time.time);
            yield return new WaitForSeconds(1);

            if (RsUIMode.WindowPopupNPCTalk.GetReplyState() == true || startTime + delay < Time.time)
            {
                RsDebug.Log("=========== 응답 확인 ========= ");
                yield return new WaitForEndOfFrame();
                break;
            }
        }
    }

    /// <summary>
    /// Projects the object's position through the Character-layer camera into viewport coordinates,
    /// then back out through the UI camera, with z flattened to 0. An object at the screen centre
    /// (0.5, 0.5) lands at the UI camera's centre. A null object yields Vector3.zero.
    /// </summary>
    public Vector3 CalcWorldToNgui(GameObject gameObj)
    {
        Vector3 pos = new Vector3();

        if (gameObj != null)
        {
            Camera MainCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("Character"));
            Camera UICamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));

            pos = UICamera.ViewportToWorldPoint(MainCamera.WorldToViewportPoint(gameObj.transform.position));
            pos.z = 0.0f;
        }

        return pos;
    }

    /// <summary>
    /// Stops Update from moving the talk button.
    /// </summary>
    public void ResetTalkUI()
    {
        isShowTalkButton = false;
    }
    

    /// <summary>
    /// Each frame it keeps the open talk popup, and the talk button while one is shown, pinned over
    /// TalkBtnPos as the NPC moves.
    /// </summary>
    void Update()
    {
        if (RsUIMode.WindowPopupNPCTalk.IsShowWindow)
        {
            Vector3 popPos = CalcWorldToNgui(TalkBtnPos);
            RsUIMode.WindowPopupNPCTalk.SetPosition(popPos);
        }

        if (isShowTalkButton)
        {
            Vector3 pos = CalcWorldToNgui(TalkBtnPos);
            if (TalkButtonObj != null)
            {
                TalkButtonObj.transform.position = pos;
            }
        }

        if (RsUIMode.WindowPopupNPCTalk.GetReplyState())
        {
            talk_restTime = 0;
        }
    }
}
