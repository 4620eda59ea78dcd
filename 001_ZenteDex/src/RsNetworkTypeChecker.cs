/*
 * Tracks whether the device reaches the network over Wi-Fi, carrier data or not at all, and
 * publishes the matching icon ID to the loading context. Awake reads the state once; Start begins
 * a loop that polls every 0.2 s, and the networkType setter forwards only actual changes. The
 * singleton lives on its own persistent GameObject created on first access.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 와이파이, 데이터를 색출하기 위해 있다.
/// </summary>
public class RsNetworkTypeChecker : MonoBehaviour
{
	/// <summary>
	/// 네트워크 연결 종류
	/// </summary>
	public eNetworkConnection networkType
	{
		get { return m_type; }
		set
		{
			// Only a change pushes a new icon ID, so the 0.2 s poll does not rewrite it every
			// tick.
			if( m_type != value )
			{
				m_type = value;
				UpdateBindingText();
			}
		}
	} eNetworkConnection m_type = eNetworkConnection.Disconnected;

	#region singleton //////////////////////////////////////////////////////////////////////////
	
	private static RsNetworkTypeChecker m_instance = null;
	private static bool m_Instancing = false;

	public static bool IsInstancing
	{
		get { return m_Instancing ; }
	}

	public static RsNetworkTypeChecker Get
	{
		get
		{
			// Creates a new persistent GameObject on first access; OnDestroy resets both statics
			// so the next Get builds a fresh one.
			if( null == m_instance && !m_Instancing )
			{
				GameObject _obj = new GameObject("RsNetworkTypeChecker");

				GameObject.DontDestroyOnLoad(_obj);

				m_instance = _obj.AddComponent<RsNetworkTypeChecker>();
				m_Instancing = true;
			}
			return m_instance;
		}
	}

	#endregion // singleton ---------------------------------------------------------------------

	// -------------------------------------------------------------------
	// 아이콘 아틀라스 관련
	public	const		string		IconID_dis					= "lost";
	public	const		string		IconID_wifi					= "wifi";
	public	const		string		IconID_data					= "cellular";

	/// <summary>
	/// Sets m_type directly, bypassing the setter, so the icon ID is pushed explicitly below even
	/// when the state matches the default.
	/// </summary>
	void Awake()
	{
		switch (Application.internetReachability)
		{
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			m_type = eNetworkConnection.Wifi;
			break;
		case NetworkReachability.ReachableViaCarrierDataNetwork:
			m_type = eNetworkConnection.Data;
			break;
		default:
			m_type = eNetworkConnection.Disconnected;
			break;
		}
		UpdateBindingText();
	}
	void OnDestroy()
	{
		if ( m_instance == this )
		{
			m_instance = null;
			m_Instancing = false;
		}
	}

	// -----------------------------------------------------------------------

	public void Start()
	{
		// Also Unity's Start message, so polling begins on the first frame once the component is
		// added; Stop ends it.
		StartCoroutine(_networkTypeCheck());
	}

	public void Stop()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// Polls reachability forever on this object until Stop or destruction ends it.
	/// </summary>
	IEnumerator _networkTypeCheck()
	{
		while(true)
		{
			eNetworkConnection type = eNetworkConnection.Disconnected;
			switch( Application.internetReachability )
			{
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				type = eNetworkConnection.Wifi;
				break;
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				type = eNetworkConnection.Data;
				break;
			default:
				type = eNetworkConnection.Disconnected;
				break;
			}
		
			networkType = type;

			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Any state other than Data or Wifi maps to the lost icon ID.
	/// </summary>
	void UpdateBindingText()
	{
		if(m_type == eNetworkConnection.Data)
		{
			ZenteDex.GameContext.CDLoading.Get.NetworkConnectionType = IconID_data;
		}
		else if( m_type == eNetworkConnection.Wifi)
		{
			ZenteDex.GameContext.CDLoading.Get.NetworkConnectionType = IconID_wifi;
		}
		else
		{
			ZenteDex.GameContext.CDLoading.Get.NetworkConnectionType = IconID_dis;
		}
	}

}
