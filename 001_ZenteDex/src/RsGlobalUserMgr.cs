/*
 * Holds the player's ClientData in a lazily created, scene-persistent singleton on the Character
 * layer, and spawns and places characters around it. Awake makes sure a SpawnPool sits on the same
 * object. SpawnCharacter resolves a prefab name from the player or NPC data table, loads the
 * prefab, and either takes an instance from that pool or instantiates it. DespawnCharacter later
 * releases it the matching way, using the CreateType recorded at spawn. Pause and quit events
 * schedule or cancel local notifications. SettingRoomCharPosition places the room host and the
 * visiting friend on walkable tiles, falling back to a door tile or a room-out action.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;

public class RsGlobalUserMgr : RsMonoSingleton
{
	static RsGlobalUserMgr m_Instance = null;
	/// <summary>
	/// Filled in Awake. Every pooled spawn and despawn in this class goes through it, so characters
	/// survive scene loads along with this object.
	/// </summary>
	protected SpawnPool mObjectPool;
	
	static public RsGlobalUserMgr Get
	{
		get
		{
		    if( m_Instance == null )
		    {
		        if( m_IsAllowMake == true )
		        {
					GameObject gameObj = new GameObject();
					gameObj.name = "RsGlobalUserMgr" ;
					gameObj.layer = LayerMask.NameToLayer("Character");
					m_Instance = gameObj.AddComponent<RsGlobalUserMgr>();
					DontDestroyOnLoad(gameObj);
				}
				else
				{
					RsDebug.LogError( eRsDebug.Singleton, "RsGlobalUserMgr.Get Failed.[ IsAllowMake == false ]" );
				}
			}
			return m_Instance;
		}
	}
	
	static public bool IsInstancing
	{
		get{ return ( m_Instance != null ? true : false ); }
	}
	
	static bool m_IsAllowMake = true;
	
	/// <summary>
	/// Going to the background schedules all local notifications, and coming back removes them, so
	/// they exist only while the app is not in the foreground.
	/// </summary>
	void OnApplicationPause( bool paused )
	{
		RsDebug.Log( "OnApplicationPause {0}", paused );
		if( paused )
		{
			RsLocalNotificationMgr.Get.SetNotificationAll();
		}
		else
		{
			RsLocalNotificationMgr.Get.RemoveNotificationAll();
		}
	}
	
	/// <summary>
	/// Quitting schedules the notifications as well. Further creation through Get is blocked only
	/// when this object is the live instance.
	/// </summary>
	void OnApplicationQuit()
	{
		RsDebug.Log( "OnApplicationQuit " );
		RsLocalNotificationMgr.Get.SetNotificationAll();
	
		if(m_Instance == this)
		{
			m_Instance = null;
		
		    m_IsAllowMake = false;
		}
	}
	
	void OnDestroy()
	{
		RsDebug.Log( "RsGlobalUserMgr.OnDestroy " );
		if( m_Instance == this )
		    m_Instance = null;
	}
	
	ClientData m_GameData = null;
	public ClientData ClientData{ get{ return m_GameData; }}
	
	public CDUser MyData
	{
		get
		{
		    if( m_GameData != null )
		            return m_GameData.MyData;
		    return null;
		}
	}
	
	public CDFriendHome FriendData
	{
		get
		{
		    if( m_GameData != null )
		        return m_GameData.FriendData;
		    return null;
		}
	}
	
	/// <summary>
	/// ClientData is created only once. The method returns true on that first creation and false on
	/// every later call, leaving the existing data in place.
	/// </summary>
	public override bool Init()
	{
		base.Init();
		if( m_GameData == null )
		{
			m_GameData = new ClientData();
			return true;
		}
		return false;
	}
	
	///////////////////////////////////////////////////////
	// Inherited Monobehavior Methods
	///////////////////////////////////////////////////////	
	public void Awake()
	{
		mObjectPool = gameObject.GetComponent<SpawnPool>();
		
		// The object pool is not present, so
		// we'll create a new one.
		if( mObjectPool == null )
			mObjectPool = gameObject.AddComponent<SpawnPool>();
		
		mObjectPool.dontDestroyOnLoad = true;
	}
	
	public void Clear()
	{
		if( m_GameData != null )
		{
			m_GameData.Clear();
		}
	}
	/// <summary>
	/// Attaches an NguiRootContext to the two global UI objects, reusing one if it is already
	/// present, and points both at the same ClientData. Call it after Init; before Init they
	/// receive null.
	/// </summary>
	public void SettingContext()
	{
		NguiRootContext root = null;
		root = RsUIGlobalWindowMgr.Get.gameObject.GetComponent<NguiRootContext>();
		if( root == null )
		{
			root = RsUIGlobalWindowMgr.Get.gameObject.AddComponent<NguiRootContext>();
		}
		root.SetContext( m_GameData );

		root = RsUIGlobalCommon.Get.gameObject.GetComponent<NguiRootContext>();
		if( root == null )
		{
			root = RsUIGlobalCommon.Get.gameObject.AddComponent<NguiRootContext>();
		}
		root.SetContext( m_GameData );
	}
	
	/// <summary>
	/// Returns null for an unknown character kind, a missing data-table row, a prefab that fails to
	/// load, or a prefab without RsObjectChar. In the last case the spawned instance is despawned
	/// or destroyed before returning, so nothing is left behind.
	/// </summary>
	public RsObjectChar SpawnCharacter( ICharLook charLook, bool usePool )
	{
		string prefabName = string.Empty;
		if( charLook.GetCharKind() == eRsCharKind.Player )
		{
			ZenteDex.GameData.DBC_CharData charData = ZenteDex.GameData.DBC_CharData.GetData( charLook.GetCharID() );
			if( charData != null )
				prefabName = charData.ResName;
			else
			{
				RsDebug.LogError( eRsDebug.AnimObject, gameObject, "RsGlobalObjectMgr.SpawnCharacter < DBC_CharData is null. CharID = {0} >", charLook.GetCharID() );
				return null;
			}
		}
		else if( charLook.GetCharKind() == eRsCharKind.Npc )
		{
			ZenteDex.GameData.DBC_NpcData npcData = ZenteDex.GameData.DBC_NpcData.GetData( charLook.GetCharID() );
			if( npcData != null )
				prefabName = npcData.NpcObjName;
			else
			{
				RsDebug.LogError( eRsDebug.AnimObject, gameObject, "RsGlobalObjectMgr.SpawnCharacter < DBC_NpcData is null. CharID = {0} >", charLook.GetCharID() );
				return null;
			}
		}
		else
		{
			RsDebug.LogError( eRsDebug.AnimObject, gameObject, "RsGlobalObjectMgr.SpawnCharacter < UnDefined CharKind = {0}, CharID = {1} >", charLook.GetCharKind(), charLook.GetCharID() );
			return null;
		}
		
		// Load Model
		var gameObj = RsUtil.ResourcesLoad( prefabName, eBundleNameType.Character ) as GameObject;
	    if( gameObj != null )
	    {
			Transform spawnTrans = null;
	        if( usePool == true )
			{
				spawnTrans = mObjectPool.Spawn( gameObj );
			}
			else
			{
				spawnTrans = RsUtil.PrefabToGameObject( gameObj, false ).transform;
			}
			
			if( spawnTrans != null )
			{
				RsObjectChar newChar = spawnTrans.GetComponent<RsObjectChar>();
				if( newChar != null )
				{
					newChar.SetMeshCashingInfo(true, true, (int)charLook.GetCharKind(), newChar.GetInstanceID());
					// CreateType is recorded here because DespawnCharacter reads it to decide
					// between returning the object to the pool and destroying it.
					if( usePool == true )
					{
						newChar.CreateType = RsObjectChar.eCreateType.UsePool;
					}
					else
					{
						newChar.CreateType = RsObjectChar.eCreateType.Instantiate;
					}
					
					// OnSpawned is called directly only for instantiated objects. This mirrors
					// DespawnCharacter, which broadcasts OnDespawned itself only for non-pooled
					// objects.
					if( usePool == false )
						newChar.OnSpawned();
					
					// InitObject runs last, after the cache info, the create type and OnSpawned
					// are set.
					newChar.InitObject( charLook );
					
					return newChar;
				}
				
				RsDebug.LogError( eRsDebug.AnimObject, gameObject, "RsGlobalObjectMgr.SpawnCharacter < RsObjectChar component is null.> CharID = {0}, prefabName = {1}", charLook.GetCharID(), prefabName );
				
				if( usePool == true )
			    {
			        mObjectPool.Despawn( spawnTrans );
			    }
			    else
			    {
			        GameObject.DestroyObject( spawnTrans.gameObject );
			    }
			}
	    }
		else
		{
			RsDebug.LogError( eRsDebug.AnimObject, gameObject, "RsGlobalObjectMgr.SpawnCharacter < RsObjectChar component is null.> CharID = {0}, prefabName = {1}", charLook.GetCharID(), prefabName );
		}
		
		return null;
	}
	
	/// <summary>
	/// A null character is ignored. A pooled character goes back to mObjectPool. Any other
	/// character first receives OnDespawned on itself and its children, then is destroyed.
	/// </summary>
	public void DespawnCharacter( RsObjectChar objectChar )
	{
		if( objectChar != null )
		{
			if( objectChar.CreateType == RsObjectChar.eCreateType.UsePool )
			{
				mObjectPool.Despawn( objectChar.transform );
			}
			else
			{
				objectChar.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
				GameObject.DestroyObject( objectChar.gameObject );
			}
		}
	}
	
	/// <summary>
	/// The HUD ticks only once Init has created ClientData. RsObjectHandler's despawn processing
	/// runs every frame regardless.
	/// </summary>
	void Update()
	{
		if( m_GameData != null )
			m_GameData.MyHudDisplay.Update();
	
		RsObjectHandler.DespawnProcess();
	}
	
	/// <summary>
	/// The host is placed with the flags exactly as passed in. Only afterwards is posSetKind
	/// changed for the friend, so those changes never reach the host.
	/// </summary>
	public void SettingRoomCharPosition( eRsSettingFieldOption posSetKind, TileCoord prevCoord )
	{
		// 방장 처리
		RsObjectHandler hostHandler = RsObjectHandler.UniqueRoomCharHandler;
		if( hostHandler != null )
		{
			if( hostHandler.CharObj != null )
			{
				SettingRoomCharPosition( posSetKind, prevCoord, hostHandler );
			}
		}
		
		// 친구 처리
		RsObjectHandler friendHandler = RsObjectHandler.UniqueRoomFriendHandler;
		if( friendHandler != null )
		{
			// Disable 비트에는 EnterKind정보는 들어가지 않도록 Clear
			posSetKind &= ~eRsSettingFieldOption.FriendVisitEnum_Clear;
			// The FriendVisitEnum_Clear bits are stripped first. The FriendVisit bit then decides
			// whether the friend is spawned and forced visible, or despawned, before it is placed
			// with the adjusted flags.
			if( (posSetKind & eRsSettingFieldOption.FriendVisit) == eRsSettingFieldOption.FriendVisit )
			{
				posSetKind |= eRsSettingFieldOption.CharIsShow;
				friendHandler.SpawnObject();
			}
			else
			{
				friendHandler.DespawnObject( false );
			}
			
			SettingRoomCharPosition( posSetKind, prevCoord, friendHandler );
		}
	}

	///////////////////////////////////////////////////////////////////////
	// description : 캐릭터 배치정책. 이걸 수행해주지 않으면
	//				캐릭터가 이상한 위치에 있을 수 있다.
	void SettingRoomCharPosition( eRsSettingFieldOption posSetKind, TileCoord prevCoord, RsObjectHandler handler )
	{
		// 사전 처리
		if( handler == null || handler.CharObj == null )
		{
			return;
		}
		
		// Each option is read as a separate flag of posSetKind, so any combination can be passed
		// at once.
		bool isShow = ( posSetKind & eRsSettingFieldOption.CharIsShow ) == eRsSettingFieldOption.CharIsShow;
		bool isFirstSet = ( posSetKind & eRsSettingFieldOption.CharIsFirstSet ) == eRsSettingFieldOption.CharIsFirstSet;
		bool isSetStandAni = ( posSetKind & eRsSettingFieldOption.CharSetStandAni ) == eRsSettingFieldOption.CharSetStandAni;
		bool usePrevCoord = ( posSetKind & eRsSettingFieldOption.UsePrevCoord ) == eRsSettingFieldOption.UsePrevCoord;
		
		handler.IsObjectActive = isShow; // 이 값을 바탕으로 spawn 되기때문에 반드시 셋팅 필요함, 캐릭터 위치 세팅관련이라 이곳에서 수행한다

		// 아바타 처리 (뿌렸다가 지우고 뿌렸다가 지우고 할 필요는 없음)
		if( RsFriendAvatarManager.GET != null && isShow == false )
		{
			RsFriendAvatarManager.GET.DespawnAll();
		}
		// 이하 배치 처리
		RsFieldTileMgr fieldTileMgr = RsFieldTileMgr.Get;
		if( isShow == true && fieldTileMgr != null )
		{
			// 이전 위치를 쓴다고 했는데도 첫 배치할 때 처리
			if( isFirstSet == false && usePrevCoord == true )
			{
				RsFieldTileInfo fieldTileInfo = fieldTileMgr.GetTileInfo( prevCoord );
				if( fieldTileInfo != null && fieldTileInfo.IsWalkable(eRsWalkableKind.CharObject) == true )
				{
					handler.CharObj.SetPositionByTileCoord( prevCoord );
				}
				else
				{
					TileCoord nearestCoord; // 가까운 타일 찾기
					if( fieldTileMgr.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, prevCoord, prevCoord, 0, 10, out nearestCoord) == true )
					{
						handler.CharObj.SetPositionByTileCoord( nearestCoord );
					}
					else
					{
						// 타일 배치정책이 이상할 경우 Door에서 배치되도록 실수를 유도한다.[ 이전 배치된 타일에 배치가 안될 경우 ]
						isFirstSet = true;
					}
				}
			}
			
			if( isFirstSet == true )
			{
				bool otherDoor = false;
				
				// A random tile of the first door area is chosen. If there is no door area, or it
				// has no tiles, the character is sent out with the RoomOut_Host action instead.
				List<RsFieldArea> vFieldArea = fieldTileMgr.GetAreaList( false, eRsFieldAreaKind.Door );
				if( vFieldArea.Count > 0 )
				{
					List<TileCoord> vCoord = vFieldArea[0].Info.GetTileCoords();
					if( vCoord.Count > 0 )
					{
						int rnd = RsNetRandom.CreateRandomNumber(0, vCoord.Count);
						handler.CharObj.SetPositionByTileCoord( vCoord[rnd] );
						otherDoor = true;
					}
				}
				
				if( otherDoor == false )
				{
					handler.SetRoomOut( RsFieldActionCtrl.eActionType.RoomOut_Host );
				}
			}
			
			// The stand animation is applied when it is requested, and also after any first-set
			// placement, including one reached through the failed previous-coordinate fallback.
			if( isSetStandAni == true || isFirstSet == true )
				handler.SettingStartAnimInfo( ZenteDex.GameData.Ref_AnimationLists.stand01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true );
		}
	}
}
