/*
 * Persists per-user client data as XML files in the documents folder through a lazily created,
 * scene-persistent singleton. Get creates the object and loads the game options straight away. The
 * user DB is loaded by LoadConfig. Invite info, shop tag checks and shop NPC info are loaded on
 * first property access; each of these is stored as a JSON string wrapped in
 * RsLocalUserConfigData. The five Save methods run together on quit, on destroy and on every
 * application pause. Static helpers read and write the debug log masks, and other methods write
 * packet, exception and timeline files. RsLocalFileDB is the keyed store behind the user DB.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;

public partial class RsGlobalLocalDBMgr : MonoBehaviour
{
	static RsGlobalLocalDBMgr m_Instance = null;
	static public RsGlobalLocalDBMgr Get
	{
		get
		{
		    // Unlike the other managers, a blocked creation after quit returns null without
		    // logging. LoadOption runs right after creation, so GameOption already reflects the
		    // saved file.
		    if( m_Instance == null && m_IsAllowMake == true )
		    {
				GameObject gameObj = new GameObject();
				gameObj.name = "RsGlobalLocalDBMgr";
				m_Instance = gameObj.AddComponent<RsGlobalLocalDBMgr>();
				DontDestroyOnLoad(gameObj);
				m_Instance.LoadOption();
			}
			return m_Instance;
		}
	}
	
	public bool IsLoadedConfig = false;
	/// <summary>
	/// Static and false by default. It gates the UserDB getter, and SaveConfig raises it only for
	/// the span of its own save.
	/// </summary>
	static public bool IsLocalDbAvailable = false;
	
	RsLocalFileDB<RsDBUser> m_LocalUserDB = new RsLocalFileDB<RsDBUser>();
	public RsLocalFileDB<RsDBUser> UserDB
	{
		get
		{
			// While the flag is false the getter returns null, so callers must check the result
			// before using the DB.
			if( IsLocalDbAvailable == false )
			{
				RsDebug.LogError( eRsDebug.Network, "UserDB read Failed. IsLocalNetworkRegion is false." );
				return null;
			}
		
			if( m_LocalUserDB == null )
				m_LocalUserDB = new RsLocalFileDB<RsDBUser>();
			return m_LocalUserDB;
		}
	}
	
	CDGameOption m_GameOption;
	public CDGameOption GameOption
	{
		get
		{
		    // The getter never returns null. Assigning null through the setter only means the next
		    // read creates a fresh default CDGameOption.
		    if(m_GameOption == null )
		            m_GameOption = new CDGameOption();
		    return m_GameOption;
		}
		set
		{
		    m_GameOption = value;
		}
	}
	
	Dictionary<string, Dictionary<string, long>> m_InviteInfos;
	public Dictionary<string, Dictionary<string, long>> InviteInfos
	{
		get
		{
		    // The first read tries the file. LoadInviteInfo assigns through the setter, so a
		    // parsed value is what gets returned. If the file is missing or unreadable, an empty
		    // dictionary is created instead. The two shop properties below follow the same
		    // pattern.
		    if(m_InviteInfos == null)
		    {
				LoadInviteInfo();
		    }
		    if(m_InviteInfos == null)
		            m_InviteInfos = new Dictionary<string , Dictionary<string , long>>();
		    return m_InviteInfos;
		}
		set
		{
		    m_InviteInfos = value;
		}
	}
	
	ShopTagCheckInfo m_ShopTagCheckInfo;
	public ShopTagCheckInfo ShopTagCheck
	{
		get
		{
		    if(m_ShopTagCheckInfo == null)
		    {
				LoadShopTagCheckInfo();
		    }
		    if(m_ShopTagCheckInfo == null)
		            m_ShopTagCheckInfo = new ShopTagCheckInfo();
		    return m_ShopTagCheckInfo;
		}
		set
		{
		    m_ShopTagCheckInfo = value;
		}
	}
	
	ShopNpcLocalInfo m_ShopNpcLocalInfo;
	public ShopNpcLocalInfo ShopNpcLocal
	{
		get
		{
		    if(m_ShopNpcLocalInfo == null)
		    {
				LoadShopNpcLocalInfo();
		    }
		    if(m_ShopNpcLocalInfo == null)
		            m_ShopNpcLocalInfo = new ShopNpcLocalInfo();
		    return m_ShopNpcLocalInfo;
		}
		set
		{
		    m_ShopNpcLocalInfo = value;
		}
	}
	
	static public bool IsInstancing
	{
		get{ return ( m_Instance != null ? true : false ); }
	}
	
	static bool m_IsAllowMake = true;
	
	/// <summary>
	/// Only the live instance saves, so a stray duplicate being torn down cannot overwrite the
	/// files.
	/// </summary>
	void OnApplicationQuit()
	{
		m_IsAllowMake = false;
		
		if(m_Instance == this)
		{
			SaveConfig();
			SaveOption();
			SaveInviteInfo();
			SaveShopTagCheckInfo();
			SaveShopNpcLocalInfo();
			m_Instance = null;
		}
	}
	
	void OnDestroy()
	{
		if( m_Instance == this )
		{
			SaveConfig();
			SaveOption();
			SaveInviteInfo();
			SaveShopTagCheckInfo();
			SaveShopNpcLocalInfo();
			m_Instance = null;
		}
	}
	
	/// <summary>
	/// Saving runs on both pause and resume, whatever the paused value, so the files are current
	/// whenever the app leaves the foreground.
	/// </summary>
	void OnApplicationPause( bool paused )
	{
			SaveConfig();
			SaveOption();
			SaveInviteInfo();
			SaveShopTagCheckInfo();
			SaveShopNpcLocalInfo();
	}
	
	/// <summary>
	/// IsLoadedConfig becomes true even when the file is missing. Until LoadConfig has run,
	/// SaveConfig does nothing, so an unloaded, empty DB can never overwrite the saved file.
	/// </summary>
	public void LoadConfig()
	{
		string filePath = RsUtil.pathForDocumentsFile("LocalUserData.xml");
		if(System.IO.File.Exists(filePath))
		{
		    RsLocalUserConfigData localUserData = RsNetConstants.LoadXml<RsLocalUserConfigData>(filePath);
		    if(localUserData != null)
		    	m_LocalUserDB = RsNetFunction.ToObject<RsLocalFileDB<RsDBUser>>( localUserData.userInfoDB_json );
		    else
		    	m_LocalUserDB = new RsLocalFileDB<RsDBUser>();
		}
		else
		{
			m_LocalUserDB = new RsLocalFileDB<RsDBUser>();
		}
		
		IsLoadedConfig = true;
	}
	
	public void SaveConfig()
	{
		if( IsLoadedConfig == false )
			return;
	
		// The flag is raised so the UserDB getter returns data, then lowered after writing. It
		// ends false even if it was true before this call.
		IsLocalDbAvailable = true;
	
		string filePath = RsUtil.pathForDocumentsFile("LocalUserData.xml");
		RsLocalUserConfigData localUserData = new RsLocalUserConfigData();
		localUserData.userInfoDB_json = RsNetFunction.ToJson(UserDB, false);
		RsNetConstants.SaveXml<RsLocalUserConfigData>( filePath, localUserData );
		IsLocalDbAvailable = false;
	}
	
	
	public void LoadOption()
	{
		string filePath = RsUtil.pathForDocumentsFile(Constants.FILE_GAMEOPTION);
		if(System.IO.File.Exists(filePath))
		{
		    // A missing file keeps the current options. A null parse result is replaced with
		    // defaults on the next GameOption read.
		    GameOption = RsNetConstants.LoadXml<CDGameOption>(filePath);
		}
		
	}
	
	public void SaveOption()
	{
		string filePath = RsUtil.pathForDocumentsFile(Constants.FILE_GAMEOPTION);
		RsNetConstants.SaveXml<CDGameOption>( filePath, GameOption );
	}
	
	public void LoadInviteInfo()
	{
		string filePath = RsUtil.pathForDocumentsFile(Constants.FILE_INVITEINFO);
		if(System.IO.File.Exists(filePath))
		{
		    RsLocalUserConfigData localUserData = RsNetConstants.LoadXml<RsLocalUserConfigData>(filePath);
		    if(localUserData != null)
		    	InviteInfos = RsNetFunction.ToObject<Dictionary<string, Dictionary<string, long>>>(localUserData.userInfoDB_json);
		}
	}
	
	public void SaveInviteInfo()
	{
		string filePath = RsUtil.pathForDocumentsFile(Constants.FILE_INVITEINFO);
		RsLocalUserConfigData localUserData = new RsLocalUserConfigData();
		// Reading InviteInfos here loads the file first if it was never read, so an untouched
		// value is written back as it was loaded. The two shop save methods below work the same
		// way.
		localUserData.userInfoDB_json = RsNetFunction.ToJson(InviteInfos, false);
		RsNetConstants.SaveXml<RsLocalUserConfigData>( filePath, localUserData );
	}
	
	public void LoadShopTagCheckInfo()
	{
		string filePath = RsUtil.pathForDocumentsFile(Constants.FILE_SHOPTAGCHECKINFO);
		if(System.IO.File.Exists(filePath))
		{
		    RsLocalUserConfigData localUserData = RsNetConstants.LoadXml<RsLocalUserConfigData>(filePath);
		    if(localUserData != null)
		    	ShopTagCheck = RsNetFunction.ToObject<ShopTagCheckInfo>(localUserData.userInfoDB_json);
		}
	}
	
	public void SaveShopTagCheckInfo()
	{
		string filePath = RsUtil.pathForDocumentsFile(Constants.FILE_SHOPTAGCHECKINFO);
		RsLocalUserConfigData localUserData = new RsLocalUserConfigData();
		localUserData.userInfoDB_json = RsNetFunction.ToJson(ShopTagCheck, false);
		RsNetConstants.SaveXml<RsLocalUserConfigData>( filePath, localUserData );
	}
	
	public void LoadShopNpcLocalInfo()
	{
		string filePath = RsUtil.pathForDocumentsFile(Constants.FILE_SHOPNPCLOCALINFO);
		if(System.IO.File.Exists(filePath))
		{
		    RsLocalUserConfigData localUserData = RsNetConstants.LoadXml<RsLocalUserConfigData>(filePath);
		    if(localUserData != null)
		    	ShopNpcLocal = RsNetFunction.ToObject<ShopNpcLocalInfo>(localUserData.userInfoDB_json);
		}
	}
	
	public void SaveShopNpcLocalInfo()
	{
		string filePath = RsUtil.pathForDocumentsFile(Constants.FILE_SHOPNPCLOCALINFO);
		RsLocalUserConfigData localUserData = new RsLocalUserConfigData();
		localUserData.userInfoDB_json = RsNetFunction.ToJson(ShopNpcLocal, false);
		RsNetConstants.SaveXml<RsLocalUserConfigData>( filePath, localUserData );
	}

	static public string DebugLogOptionFileName = "DebugLogOption.xml";
	/// <summary>
	/// The masks are reset to zero only when the file parses. Each stored name is converted and
	/// OR-ed in, so names for kinds A and B give A|B. A missing file leaves the current masks
	/// unchanged and logs a warning.
	/// </summary>
	static public void LoadDebugLogOption()
	{
		string filePath = RsUtil.pathForDocumentsFile(DebugLogOptionFileName);
		if(System.IO.File.Exists(filePath))
		{
		    RsDebugLogOption option = RsNetConstants.LoadXml<RsDebugLogOption>(filePath);
		    if(option != null)
			{
	    	    RsDebug.BaseDrawMask = (eRsDebug)0;
	    	    RsDebug.ForceDrawMask = (eRsDebug)0;
		    	foreach( string strKind in option.BaseDrawMask)
				{
					eRsDebug kind = RsEnum.eRsDebug_GetValue(strKind);
					RsDebug.BaseDrawMask |= kind;
					Debug.LogWarning(string.Format("RsGlobalLocalDBMgr.LoadDebugLogOption.BaseMask = {0}", kind.ToString()));
				}
		    	foreach( string forceKind in option.ForceDrawMask)
				{
					eRsDebug kind = RsEnum.eRsDebug_GetValue(forceKind);
					RsDebug.ForceDrawMask |= kind;
					Debug.LogWarning(string.Format("RsGlobalLocalDBMgr.LoadDebugLogOption.ForceMask = {0}", kind.ToString()));
				}
			}
		}
		else
		{
			Debug.LogWarning(string.Format("RsGlobalLocalDBMgr.LoadDebugLogOption.File not exist"));
		}
	}
	/// <summary>
	/// Every enum member whose bits are all set in a mask is written by name, which includes
	/// combined members. Enum.GetValues and GetNames both list members in value order, so index i
	/// pairs each value with its name. If eRsDebug has a member equal to 0, it passes this test for
	/// any mask and is always written.
	/// </summary>
	static public void SaveDebugLogOption( eRsDebug baseMask, eRsDebug forceMask )
	{
		RsDebugLogOption option = new RsDebugLogOption();
		eRsDebug[] vKind = System.Enum.GetValues(typeof(eRsDebug)) as eRsDebug[];
		string[] vName = System.Enum.GetNames(typeof(eRsDebug));
		for( int i = 0; i < vKind.Length; ++i )
		{
		    if((baseMask & vKind[i]) == vKind[i])
		            option.BaseDrawMask.Add(vName[i]);
		    if((forceMask & vKind[i]) == vKind[i])
		            option.ForceDrawMask.Add(vName[i]);
		}
		// This path is passed through pathForDocumentsFile, like LoadDebugLogOption.
		RsNetConstants.SaveXml<RsDebugLogOption>( RsUtil.pathForDocumentsFile(DebugLogOptionFileName), option );
	}
	
	public void SavePacketDebugXml(string debugName, string request, string response)
	{
		RsDebugXml packetXml = new RsDebugXml();
		// ServerName comes from RsDebugXml's field initializer. Saving the same debugName again
		// for that server overwrites the earlier file.
		string filePath = RsUtil.pathForDocumentsFile(string.Format("{0}_{1}.xml", packetXml.ServerName, debugName));
		packetXml.Request = request;
		packetXml.Response = response;
		RsNetConstants.SaveXml<RsDebugXml>(filePath, packetXml);
	}
	
	public void SaveExceptionXml(string logString, string stackTrace , string requestType)
	{
		// The file name is built from the hash codes of the request type and the log string. The
		// same pair gives the same name within a run, so a repeated exception overwrites its file
		// instead of adding another.
		string saveName = string.Format("Exception_{0}_{1}.xml",requestType.GetHashCode(),logString.GetHashCode());
		RsExceptionXml exceptionXml = new RsExceptionXml();
		string filePath = RsUtil.pathForDocumentsFile(saveName);
		exceptionXml.logString = logString;
		exceptionXml.stackTrace = stackTrace;
		exceptionXml.requestType = requestType;
		RsNetConstants.SaveXml<RsExceptionXml>(filePath, exceptionXml);
	}
	
	/// <summary>
	/// Nothing is cached here. Every call reads the file again and returns a new empty timeline
	/// when the file is absent or its XML cannot be read.
	/// </summary>
	public RsDBTimeline LoadTimeline()
	{
	    RsDBTimeline timelineData = null;
		string filePath = RsUtil.pathForDocumentsFile("LocalTimeline.xml");
		if(System.IO.File.Exists(filePath))
		{
		    RsLocalUserConfigData localUserData = RsNetConstants.LoadXml<RsLocalUserConfigData>(filePath);
		    if(localUserData != null)
		    	timelineData = RsNetFunction.ToObject<RsDBTimeline>(localUserData.userInfoDB_json);
		    else
		    	timelineData = new RsDBTimeline();
		}
		else
		{
			timelineData = new RsDBTimeline();  
		}
		
	    return timelineData;
	}

	public void SaveTimeline(RsDBTimeline Timeline)
	{
		string filePath = RsUtil.pathForDocumentsFile("LocalTimeline.xml");
		RsLocalUserConfigData localUserData = new RsLocalUserConfigData();
		localUserData.userInfoDB_json = RsNetFunction.ToJson(Timeline, false);
		RsNetConstants.SaveXml<RsLocalUserConfigData>( filePath, localUserData );
	}
}

/// <summary>
/// Wraps a JSON string in a single XML element. The user DB, invite, shop and timeline files all
/// share this layout.
/// </summary>
public class RsLocalUserConfigData
{
	[XmlElement]
	public string		userInfoDB_json;
}

public class RsDebugLogOption
{
	[XmlElement]
	public List<string> BaseDrawMask = new List<string>();
	[XmlElement]
	public List<string> ForceDrawMask = new List<string>();
}



public class RsDebugXml
{
	[XmlElement]
	public string ServerName = RsNetworkDefine.ServerName;
	[XmlElement]
	public string	Request = string.Empty;
	[XmlElement]
	public string	Response = string.Empty;
}

public class RsExceptionXml
{
	[XmlElement]
	public string requestType = string.Empty;
	[XmlElement]
	public string	logString = string.Empty;
	[XmlElement]
	public string	stackTrace = string.Empty;
}



/// <summary>
/// Keyed store used for the user DB. RegisterData refuses an existing key, SetData only replaces an
/// existing key, and DelData only removes one, so inserting and updating stay separate operations.
/// </summary>
public class RsLocalFileDB<T> where T : ICloneable
{
    public Dictionary<string, T> Datas = new Dictionary<string,T>();
    
    public bool RegisterData(string uniqueKey, T data)
    {
        if(Datas.ContainsKey(uniqueKey) == true)
            return false;
        Datas[uniqueKey] = data;
        return true;
    }
    /// <summary>
    /// Hands the caller the live internal dictionary, not a copy, so any change the caller makes
    /// goes straight into the store.
    /// </summary>
    public void GetDataAll(ref Dictionary<string, T> datas)
    {
        datas = Datas;
    }
    /// <summary>
    /// Returns a Clone of the stored value, so edits to it are not stored until SetData is called.
    /// On a missing key, data is left untouched and false is returned.
    /// </summary>
    public bool GetData(string uniqueKey, ref T data)
    {
        if(Datas.ContainsKey(uniqueKey) == true)
        {
        	T dataT = Datas[uniqueKey];
            data = (T)dataT.Clone();
            return true;
        }
        return false;
    }
    public bool SetData(string uniqueKey, T data)
    {
        if(Datas.ContainsKey(uniqueKey) == true)
        {
            Datas[uniqueKey] = data;
            return true;
        }
        return false;
    }
    public bool DelData(string uniqueKey)
    {
        if(Datas.ContainsKey(uniqueKey) == true)
        {
            Datas.Remove(uniqueKey);
            return true;
        }
        return false;
    }
}
