using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marker for a character's walk target on the field: a plate at a fixed point, or only the pointer
/// when it follows a placed object.
/// </summary>
public class RsIndicatorCharMove : RsFieldDepthChecker
{
	public tk2dBaseSprite spritePointer;
	public tk2dBaseSprite spritePlate;

	#region singleton (이넘 없이 사용해봄.)
	/////////////////////////////////////////////////////////////////////////////////////////////
	// Singleton

	// 내부 변수
	private static		RsIndicatorCharMove		m_instance = null;
	private static		bool	m_Instancing = false;
	public static		bool IsInstancing	{ get { return m_Instancing; }}

	// 인스턴스 얻기
	public static RsIndicatorCharMove Get
	{
		get
		{
			// m_Instancing stays true after creation, so once the instance is destroyed with a
			// mismatched reference, Get no longer rebuilds it.
			if ( null == m_instance
				&& false == m_Instancing )
			{
				GameObject prefab = RsUtil.ResourcesLoad("Etc/Indicator_Chr_move", eBundleNameType.Etc) as GameObject;
				var obj = GameObject.Instantiate(prefab) as GameObject;
				// Survives scene loads; it starts hidden until Show is called.
				GameObject.DontDestroyOnLoad(obj);

				m_instance = obj.GetComponent<RsIndicatorCharMove>();

				m_Instancing = true;

				if (null != m_instance)
				{
					m_instance.Hide();
				}
			}

			return m_instance;
		}
	}

	// 인스턴스 삭제하기
	void OnDestroy() {
		Hide();
		if ( m_instance == this )
		{
			m_instance = null;
			m_Instancing = false;
		}
	}
	#endregion

	/////////////////////////////////////////////////////////////////////////////////////////////
	//

	private RsPlacementObject m_target = null;

	// 이동 대상이 붙은 상태 (Show(ctrl) 로 true, Show(v3) 와 Hide 로 false)
	private bool m_hasTarget = false;

	// 트윈 목록
	private List<RsUITweenTransform> m_tweeners = new List<RsUITweenTransform>();

	#region show/hide 함수 //////////////////////////////////////////////////////////////////////
	/// <summary>
	/// v3 위치에 지표를 붙힌다.
	/// </summary>
	/// <param name="v"></param>
	public void Show( Vector3 v )
	{
		transform.position = v;
		MyCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(v + RsFieldTileMgr.Get.TileCenterDir);
		m_hasTarget = false;

		// 활성화
		SetActive(true);
	}

	/// <summary>
	/// 이동하는 객체의 제어 스크립트로 부터 지표를 붙힌다.
	/// </summary>
	/// <param name="ctrl"></param>
	public void Show( RsFieldActionCtrl ctrl )
	{
		// 기존 연결 해제
		if(null != m_target)
		{
			// Detach from the previous placed object so that object no longer refers to this
			// marker.
			m_target.IndicatorCharMove = null;
		}

		// 새로 연결
		if( null != ctrl )
		{
			// 설치물이 그 주인인가? 전달 받은 객체가 설치물 관련이라면 설치물을 지표추적 대상으로 삼는다.
			m_target = ctrl.ParentOwner as RsPlacementObject;

			if( null != m_target )
			{
				m_target.IndicatorCharMove = this;
				transform.position = m_target.BalloonPosition;
			}
			else
			{
				// Without a placed owner, the marker is placed once at the controller's current
				// position.
				transform.position = ctrl.transform.position;
			}
		}

		m_hasTarget = true;

		// 활성화
		SetActive(true);
	}

	public void Hide()
	{
		if(null != m_target)
		{
			m_target.IndicatorCharMove = null;
		}
		m_target = null;

		m_hasTarget = false;

		SetActive(false);
	}

	// 활성화
	private void SetActive(bool state)
	{
		if(state)
		{
			if( null != spritePointer )
			{
				spritePointer.gameObject.SetActive(true);
			}
			if( null != spritePlate )
			{
				// The ground plate appears only for a plain position, not while following a
				// target.
				spritePlate.gameObject.SetActive(!m_hasTarget);
			}

			// 애니메이션 활성화
			foreach( RsUITweenTransform t in m_tweeners )
			{
				if (null != t)
				{
					t.ResetToBeginning();
				}
			}

			// 잘려보이는 것을 고침
			SettingDepth(eSettingDepthOption.Field | eSettingDepthOption.CalculateLayerKind, "RsIndicatorCharMove.Enable", false);
		}
		else
		{
			if( null != spritePointer )
			{
				spritePointer.gameObject.SetActive(false);
			}
			if( null != spritePlate )
			{
				spritePlate.gameObject.SetActive(false);
			}
		}
	}

	#endregion //show/hide 함수 ---------------------------------------------------------------

	void Awake()
	{
		// 트윈 목록 초기화
		m_tweeners.Clear();

		// 트윈 목록 돌기
		if( null != spritePointer )
		{
			RsUITweenTransform 
			t = spritePointer.GetComponent<RsUITweenTransform>();
			if (null != t)
			{
				m_tweeners.Add(t);
			}
		}

		if (null != spritePlate)
		{
			RsUITweenTransform
			t = spritePlate.GetComponent<RsUITweenTransform>();
			if (null != t)
			{
				m_tweeners.Add(t);
			}
		}
	}

	#region depth //////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 깊이 층 값 : 지표는 방 가구 중에 배치물 종류와 같게 한다
	/// </summary>
	/// <returns></returns>
	public override eLayerKind GetRoomLayerKind()
	{
		// Following a target returns NoSetting, so depth is set through SetSpriteDepth rather than
		// a room layer.
		if( ! m_hasTarget )	// npchouse 로 안내할 때 가구 출력과 같은 깊이 값을 갖도록 한다.
		{
			return eLayerKind.Furniture_Floor;
		}
		return eLayerKind.NoSetting;	// 지정함
	}

	/// <summary>
	/// 깊이 값 설정
	/// </summary>
	/// <param name="sortinglayerName"></param>
	/// <param name="depth"></param>
	public override void SetSpriteDepth(string sortinglayerName, ref int depth)
	{
		base.SetSpriteDepth(sortinglayerName, ref depth);

		// 판, 포인터 순으로 정렬 순서를 준다.
		if( null != spritePlate )
		{
			spritePlate.SortingLayerName = sortinglayerName;
			// Plate comes before pointer so the pointer is drawn on top; depth advances once per
			// sprite present.
			spritePlate.SortingOrder = depth++;
		}
		if( null != spritePointer)
		{
			spritePointer.SortingLayerName = sortinglayerName;
			spritePointer.SortingOrder = depth++;
		}
	}
	#endregion // depth -------------------------------------------------------------------
	/// <summary>
	/// this sprite don't use AI RayCast
	/// </summary>
	/// <param name="kind"></param>
	/// <param name="ray"></param>
	/// <param name="hitInfo"></param>
	/// <returns></returns>
	public override bool RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
	{
		// Never a hit, so the marker never blocks field ray picks.
		return false;
	}
}
