/*
 * Spawns and removes visiting-friend avatars built from guest book entries. Entries come from
 * CDGuestBook.recentGuestBooks or SpawnGuestBookAvatar and are queued on RsTask; each task runs
 * SpawnAvatar, which either refreshes a known avatar's balloon or parses the entry JSON and has
 * SpwanPlayerChar place a wandering character on a random floor tile. Spawned visits are kept in
 * AvatarList, no new one is added once it holds three, and all are despawned when the main guest
 * book window hides.
 */
using UnityEngine;
using System.Collections;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using System;
using System.Collections.Generic;
using ZenteDex.Network;

public class RsFriendAvatarManager : MonoBehaviour {
    private static RsFriendAvatarManager instance;

    public GameObject Prefab_BallonDialog;

	private bool isShowBallonDialog = false;

    public float DespawnDelay = 10f;

    public Dictionary<string, FriendAvatarVisit> AvatarList = new Dictionary<string, FriendAvatarVisit>();

    /// <summary>
    /// JSON of a single GuestBook that SpawnTest parses and spawns.
    /// </summary>
    public string testJsonData = string.Empty;

    private string m_Name = "Balloon_dialogue_01";

    private static bool m_Instancing = false;
    /// <summary>
    /// On first use with no instance, loads the manager prefab from its bundle and keeps it across
    /// scene loads; m_Instancing stays true afterwards, so once that instance is destroyed this
    /// returns null instead of loading again.
    /// </summary>
    public static RsFriendAvatarManager GET
    {
        get
        {
            if (null == instance && false == m_Instancing)
            {
                GameObject resObj = (GameObject)RsUtil.ResourcesLoad("Prefabs/NPC/FriendAvatarManager", eBundleNameType.Singleton_AvatarVisit);
                GameObject go = (GameObject)GameObject.Instantiate(resObj);
                DontDestroyOnLoad(go);

                instance = go.GetComponent<RsFriendAvatarManager>();
                m_Instancing = true;
            }

            return instance;
        }
    }

    /// <summary>
    /// The window listener is removed in OnDestroy only if this object is still the instance.
    /// </summary>
    void Awake()
    {
        instance = this;

        RsUIWindow.OnWindowStateChanged += OnWindowStateChanged;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;

            RsUIWindow.OnWindowStateChanged -= OnWindowStateChanged;
        }
    }

    /// <summary>
    /// Destroys all avatars first, so rebuilding from the stored entries does not stack on existing
    /// ones.
    /// </summary>
    public void init()
    {
        DespawnAllImmediate();

        if (CDGuestBook.Get.recentGuestBooks.Count > 0)
        {
            SetRecentGuestBookDatas(CDGuestBook.Get.recentGuestBooks);
        }
    }

    /// <summary>
    /// Hiding the main guest book window despawns avatars with their farewell animation and clears
    /// stored entries so init will not respawn them.
    /// </summary>
    private void OnWindowStateChanged(RsUIWindow window, eRsWindowType winType, RsUIWindow.UIState prevState, RsUIWindow.UIState newState)
    {
        if (winType == eRsWindowType.Guestbook_main && newState == RsUIWindow.UIState.Hide)
        {
            DespawnAll();

            CDGuestBook.Get.recentGuestBooks.Clear();
        }
    }

    /// <summary>
    /// The list is cleared at once, while each character keeps showing about 1.5 seconds in its
    /// despawn coroutine.
    /// </summary>
    public void DespawnAll()
    {
        foreach (FriendAvatarVisit visit in AvatarList.Values)
        {
            visit.DespawnUnit();
        }
        AvatarList.Clear();
    }

    public void DespawnAllImmediate()
    {
        foreach (FriendAvatarVisit visit in AvatarList.Values)
        {
            visit.DespawnImmediate();
        }
        AvatarList.Clear();
    }

    public void SetActiveAll(bool flag)
    {
        foreach (FriendAvatarVisit visit in AvatarList.Values)
        {
            visit.SetActive(flag);
        }
    }

    public void SpawnTest()
    {
        string jsonData = testJsonData;
        ZenteDex.Network.GuestBook book = RsNetFunction.ToObject<ZenteDex.Network.GuestBook>(jsonData);

        SpawnGuestBookAvatar(book);
    }

    /// <summary>
    /// Each entry becomes its own task, so spawning happens later rather than in this call; a null
    /// list does nothing.
    /// </summary>
    public void SetRecentGuestBookDatas(List<ZenteDex.Network.GuestBook> recentGuestBooks)
    {
        if (recentGuestBooks == null)
        {
            return;
        }

        foreach (ZenteDex.Network.GuestBook guestBook in recentGuestBooks)
        {
            RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(SetSpawnAvatar(guestBook), 100, 0));
        }
    }

    /// <summary>
    /// In the tutorial the entry is only stored, and a list of 4 drops its oldest entry first.
    /// Otherwise the oldest entry is removed before adding, so a one-entry list is replaced, and a
    /// spawn task is queued unless the player is at a friend's home.
    /// </summary>
    public void SpawnGuestBookAvatar(ZenteDex.Network.GuestBook book)
    {
        if (Constants.IsStartTutorial)
        {
            if (CDGuestBook.Get.recentGuestBooks.Count > 3)
            {
                CDGuestBook.Get.recentGuestBooks.RemoveAt(0);
            }

            CDGuestBook.Get.recentGuestBooks.Add(book);
        }
        else
        {

            if (CDGuestBook.Get.recentGuestBooks.Count > 0)
            {
                CDGuestBook.Get.recentGuestBooks.RemoveAt(0);
            }

            CDGuestBook.Get.recentGuestBooks.Add(book);

            if (!ObjectManager.instance.isFriendHome)
            {
                RsTask.Get.AddTaskAtNext(new RsTask_Enumerator(SetSpawnAvatar(book), 100, 0));
            }
        }
    }

    /// <summary>
    /// Rebuilds avatars when there are unread articles and stored entries; with zero unread
    /// articles the stored entries are dropped instead.
    /// </summary>
    public void CheckLastAvatars()
    {
        if (CDGuestBook.Get.UnreadArticleCount > 0 && CDGuestBook.Get.recentGuestBooks.Count > 0)
        {
            init();
        }
        else if (CDGuestBook.Get.UnreadArticleCount == 0)
        {
            CDGuestBook.Get.recentGuestBooks.Clear();
        }
    }

    protected static bool mRandomCharMoveProcess = true;
    /// <summary>
    /// Acts only on a change: it starts or stops wandering on every RandomTestChar handler that has
    /// a character with a wander component. SpwanPlayerChar reads the same flag for new visitors.
    /// </summary>
    public static bool RandomCharMoveProcess
    {
        get { return mRandomCharMoveProcess; }
        set {
            if (mRandomCharMoveProcess != value) {
                mRandomCharMoveProcess = value;

                List<RsObjectHandler> testCharList = RsObjectHandler.GetHandlers(RsObjectHandler.eDisplay.RandomTestChar);
                foreach (RsObjectHandler handler in testCharList) {
                    if (handler.CharObj != null) {
                      RsSkelAnimWanderInfo moveInfo = handler.CharObj.gameObject.GetComponent<RsSkelAnimWanderInfo>();
                        if (moveInfo != null) {
                            if (mRandomCharMoveProcess)
                                moveInfo.StartWandering(true);
                            else moveInfo.StopWandering();
						}
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spawns on the first step, then waits for the end of the frame.
    /// </summary>
    public IEnumerator SetSpawnAvatar(ZenteDex.Network.GuestBook mGuestBook)
	{
		SpawnAvatar(mGuestBook);
		yield return new WaitForEndOfFrame ();
	}

    /// <summary>
    /// A guestId already in AvatarList only gets its balloon text refreshed. A new one is spawned
    /// unless three avatars exist, the userId starts with "npc", or avatarJson is empty; parse or
    /// spawn exceptions are logged as warnings.
    /// </summary>
    public void SpawnAvatar(ZenteDex.Network.GuestBook mGuestBook)
    {
        if (AvatarList.ContainsKey(mGuestBook.guestId))
        {
            FriendAvatarVisit visit;
            if (AvatarList.TryGetValue(mGuestBook.guestId, out visit))
            {
                GuestBookJson updatedJson = RsNetFunction.ToObject<GuestBookJson>(mGuestBook.content);
                string dialogContent = updatedJson.content;

                string text = string.Empty;
                // Same 17-plus-"..." shortening as BallonDialogCtrl; null content stays null.
                if (dialogContent != null && dialogContent.Length > 20)
                {
                    text = dialogContent.Substring(0, 17) + "...";
                }
                else
                {
                    text = dialogContent;
                }

                // 응답을 받은 AvatarVisit에서 말풍선을 업데이트 시켜준다
                visit.handler.SetDialogText(RsObjectHandler.eDialogKind.Visitor, text, float.MaxValue, OnBallonDialogClick);
            }
        }
        else
        {
            if (AvatarList.Count >= 3)
            {
                return;
            }

            string nickName = string.Empty;

            GuestBookJson json;
            CDChar savedChar = null;
            GameFeed_Avatar savedAvatar = null;
            try
            {
                json = RsNetFunction.ToObject<GuestBookJson>(mGuestBook.content);
                nickName = json.nickName;

                // NPC는 방문자에 추가하지 않도록 처리
                if (json.userId.StartsWith("npc"))
                {
                    return;
                }

                if (!string.IsNullOrEmpty(json.avatarJson))
                {
                    savedAvatar = RsNetFunction.ToObject<GameFeed_Avatar>(json.avatarJson);
                    savedChar = RsUtil.GetSavedAvatar(savedAvatar);
				    
                    SpwanPlayerChar(nickName, savedChar, json);
                }
                else
                {
                    RsDebug.LogWarning(eRsDebug.ByTed, "Guestbook avatarJson is empty.", new object[] { });
                    return;
                }
            }
            catch (Exception e)
            {
                RsDebug.LogWarning(eRsDebug.ByTed, e.ToString(), new object[] { });
            }
        }
    }

    /// <summary>
    /// Spawns nothing without a walkable Floor or RegionFloor tile. If the handler has no character
    /// object it is destroyed; otherwise the character wanders from that tile, gets its balloon,
    /// and the visit is stored under userId, replacing any earlier one.
    /// </summary>
    public void SpwanPlayerChar(string nickName, CDChar mChar, GuestBookJson guestbook) {
        string recentText = guestbook.content;
        string profileUrl = guestbook.profileUrl;

        TileCoord wanderCenter;
        if (RsFieldTileMgr.Get.GetRandomWalkableTileCoord(eRsWalkableKind.CharObject, false, out wanderCenter,
            eRsFieldAreaKind.Floor, eRsFieldAreaKind.RegionFloor)) {
            RsObjectHandler charHandler = ObjectPoolManager.instance.SpawnFriendHandler(transform.root.parent);
            charHandler.name = string.Format("VisitChar_{0}", nickName);
            charHandler.SetDisplayType(RsObjectHandler.eDisplay.VisitChar);
            charHandler.InitCustomObject(mChar);
            charHandler.CustomChar_NickName = nickName;
            charHandler.CustomChar_ProfileUrl = profileUrl;
            charHandler.ShowTitle();

            if (charHandler.CharObj != null) {
              // Added before the FriendAvatarVisit is built, because its constructor looks this
              // component up.
              RsSkelAnimWanderInfo moveInfo = charHandler.CharObj.gameObject.AddComponent<RsSkelAnimWanderInfo>();
              moveInfo.MoveKind = RsSkelAnimWanderInfo.eMoveKind.GuestbookUser;

              charHandler.CharObj.SetPositionByTileCoord(wanderCenter);

              if (RandomCharMoveProcess) {
                moveInfo.StartWandering(true);
              }

              string text = string.Empty;
              if (recentText != null && recentText.Length > 20)
              {
                  text = recentText.Substring(0, 17) + "...";
              }
              else
              {
                  text = recentText;
              }
              charHandler.SetDialogText(RsObjectHandler.eDialogKind.Visitor, text, float.MaxValue, OnBallonDialogClick);
              RsUtil.SetLayerRecursively(charHandler.gameObject, RsGameLayer.Character);

              if (AvatarList.ContainsKey(guestbook.userId))
              {
                  AvatarList.Remove(guestbook.userId);
              }
              AvatarList.Add(guestbook.userId, new FriendAvatarVisit(guestbook, charHandler));
            }
            else {
              Destroy(charHandler.gameObject);
            }
        }
    }

	//NPC캐릭터 생성
	public void SpawnNPCChar( int DisplayNpcID)
	{
		TileCoord viewOriginTC;
		if(RsFieldTileMgr.Get.GetRandomWalkableTileCoord(eRsWalkableKind.CharObject, false, out viewOriginTC,
			eRsFieldAreaKind.Floor, eRsFieldAreaKind.RegionFloor)) { 
		}

        // The handler gets the Npc display type and ID and is placed at the tile's world position
        // on the zero Z layer.
        RsObjectHandler handler = ObjectPoolManager.instance.SpawnNPCHandler(this.transform.root.parent);
		handler.DisplayType = RsObjectHandler.eDisplay.Npc;
		handler.DisplayNpcID = DisplayNpcID;
		handler.transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(viewOriginTC, eRsFieldZValue.Zero);  
		
	}

    /// <summary>
    /// Creates a balloon under the field balloon panel that follows BallonPos; the prefab must hold
    /// both an RsUIButton and a BallonDialogCtrl.
    /// </summary>
    public BallonDialogCtrl ShowBallonDialog(GameObject BallonPos, string msg)
    {
        GameObject parent = RsUIPanelFieldBalloon.Get.gameObject;
        GameObject BallonDialogObj = NGUITools.AddChild(parent, Prefab_BallonDialog);
        RsUIButton button = BallonDialogObj.GetComponentInChildren<RsUIButton>();
        BallonDialogCtrl BallonDialog = BallonDialogObj.GetComponentInChildren<BallonDialogCtrl>();
        BallonDialog.BallonTransform = BallonPos;
        BallonDialog.SetContent(msg);

        // The delegate finds the method by its string name, so renaming OnBallonDialogClick breaks
        // this binding.
        EventDelegate btnClick = new EventDelegate(this, "OnBallonDialogClick");
        EventDelegate.Add(button.onClick, btnClick);

        return BallonDialog;
    }

    /// <summary>
    /// Clears stored entries, then initializes the main window only if the guest book mode started.
    /// </summary>
    public void OnBallonDialogClick()
    {
        CDGuestBook.Get.recentGuestBooks.Clear();

        if (RsUIMode.Begin(eRsUIMode.Guestbook, RsUIMode.eOption.useWindowTask))
            RsUIMode.WindowGuestBookMain.InitByMainButton();
    }
}

//! 방문자에 들어가는 아이템들 모아두는 클래스
public class FriendAvatarVisit
{
    public ZenteDex.GameContext.GuestBookJson guestbookData = null;
    public RsObjectHandler handler = null;
    RsSkelAnimWanderInfo wanderInfo;
    /// <summary>
    /// handler.CharObj must already carry an RsSkelAnimWanderInfo.
    /// </summary>
    public FriendAvatarVisit(ZenteDex.GameContext.GuestBookJson guestbookData, RsObjectHandler handler)
    {
        this.guestbookData = guestbookData;
        this.handler = handler;
        wanderInfo = handler.CharObj.gameObject.GetComponent<RsSkelAnimWanderInfo>();
    }

    /// <summary>
    /// False hides the object but leaves wandering as it was; true shows it and restarts wandering.
    /// </summary>
    public void SetActive(bool flag) {
        handler.IsObjectActive = flag;
        if (flag) 
          wanderInfo.StartWandering(true);
    }

    /// <summary>
    /// Runs on the manager because this class is not a MonoBehaviour and cannot start coroutines
    /// itself.
    /// </summary>
    public void DespawnUnit()
    {
        RsFriendAvatarManager.GET.StartCoroutine(Despawn());
    }

    /// <summary>
    /// Stops wandering, plays hi01, waits 1.5 seconds, then despawns and destroys the handler
    /// object.
    /// </summary>
    IEnumerator Despawn()
    {
        if (handler != null)
        {
            wanderInfo.StopWandering();
            handler.SkelAnimControl.SetAniState(Ref_AnimationLists.hi01, RsSkelAnimControl.ePlayType.AutoSetting, false);
            yield return new WaitForSeconds(1.5f);

            handler.DespawnObject(false);

            GameObject.DestroyImmediate(handler.gameObject);
        }

        yield return new WaitForEndOfFrame();
    }

    public void DespawnImmediate()
    {
        if (handler != null)
        {
            GameObject.DestroyImmediate(handler.gameObject);
        }
    }
}
