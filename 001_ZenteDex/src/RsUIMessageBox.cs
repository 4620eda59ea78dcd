using UnityEngine;
using System;
using ZenteDex.GameData;

/// <summary>
/// 클라이언트 메세지 박스.
/// </summary>
public class RsUIMessageBox : RsUIWindow
{
	/// <summary>
	/// 종료 시 실행할 메서드 정의.
	/// </summary>
	public delegate void OnDelegateEvenHandler(RsUIMessageBox msgBox, Type_MessageBoxResult result);

	private RsUIGlobalCommon m_UIProcessCommon;
	private int m_KeyDepth;
	public int KeyDepth { get { return m_KeyDepth; } }

	private OnDelegateEvenHandler DelegateFunc;
	private int m_ShowCount;

	public UILabel m_MessageText;
	public UIButton m_Type1_Button_Ok;			//종류1. Ok

	public UIButton m_Type2_Button_Ok;			//종류2. ok/Cancel
	public UIButton m_Type2_Button_Cancel;		//종류2. ok/Cancel

	public UIButton m_Type2_Button_Close;		//종류2. yes/no/cancel, 상단 Close 버튼 Cancel 역할 수행.
	// m_Type1_Button_Ok를 yesButton로 사용.
	// m_Type2_Button_Ok를 noButton로 사용,
	// m_Type2_Button_Cancel 버튼을 cancelButton로 사용한다.

	private string m_strButtonOk;
	private string m_strButtonCancel;
	private string m_strButtonNo;

	public Ref_MessageBox CurrentMessageBoxID { get { return m_CurrentMessageBoxID; } }
	private Ref_MessageBox m_CurrentMessageBoxID = Ref_MessageBox.Max;

	public Type_MessageBoxKind CurrentMessageBoxType { get { return m_CurrentMessageBoxType; } }
	private Type_MessageBoxKind m_CurrentMessageBoxType;

	public Ref_FreeBundleString CurrentFreeBundleString { get; set; }
	public string CurrentOutputString { get { return m_CurrentOutputString; } }
	private string m_CurrentOutputString;

	private bool m_IgnoreBackButton;

	private RsUIBackButtonHandler[] BackButtonHandlers;

	#region protected override
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		//1 종류의 버튼은  확인
		//2 종류의 버튼은  확인, 취소 2개.

		BackButtonHandlers = gameObject.GetComponentsInChildren<RsUIBackButtonHandler>(true);

		//메세지 박스는 3개의 버튼까지만 가능하기때문에 명확한 텍스트로 표기함.
		m_strButtonOk = RsString.Get(Ref_FreeBundleString.Button_Ok);
		m_strButtonCancel = RsString.Get(Ref_FreeBundleString.Button_Cancel);
		m_strButtonNo = RsString.Get(Ref_FreeBundleString.Button_No);

		onButtonOkDelegate = new EventDelegate();
		onButtonOkDelegate.target = this;
		onButtonOkDelegate.methodName = "OnButtonOk";

		onButtonNoDelegate = new EventDelegate();
		onButtonNoDelegate.target = this;
		onButtonNoDelegate.methodName = "OnButtonNo";

		onButtonCancelDelegate = new EventDelegate();
		onButtonCancelDelegate.target = this;
		onButtonCancelDelegate.methodName = "OnButtonCancel";
	}

	protected override void OnStartUI()
	{
		//scale 보장.
		transform.localScale = new Vector3(1f, 1f, 1f);
	}
	#endregion

	private void Spawned()
	{

	}

	public int SetParent(RsUIGlobalCommon common, int finalDepth)
	{
		m_KeyDepth = finalDepth;

		// Each UIPanel on this object takes consecutive depths from finalDepth; with two panels
		// and finalDepth 50 they get 50 and 51 and 52 is returned as the next free depth.
		UIPanel[] panels = gameObject.GetComponents<UIPanel>();

		for (int i = 0; i < panels.Length; ++i)
		{
			panels[i].depth = m_KeyDepth;
			m_KeyDepth++;
		}

		m_UIProcessCommon = common;

		return m_KeyDepth;
	}

	#region 활성화.
	/// <summary>
	/// 메시지 박스 UI를 활성화하면서 메시지 박스를 출력하도록 지정한다.
	/// </summary>
	/// <param name="dbcMsgBox">메세지 박스에 출력할 문자열 테이블 값.</param>
	/// <param name="ReceiveFun">선택한 버튼 값을 받을 수 있는 메서드 설정.</param>
	/// <param name="insertParams">문자열에 삽입할 가변 매개변수 목록.</param>
	/// <returns></returns>
	public bool Show(DBC_MessageBox dbcMsgBox, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun = null, params object[] insertParams)
	{
		if (dbcMsgBox != null)
		{
			return Show(
				(Ref_MessageBox)dbcMsgBox.String_ID,
				(Type_MessageBoxKind)dbcMsgBox.MessageBoxKind,
				RsString.Get((Ref_MessageBox)dbcMsgBox.String_ID, insertParams),
				dbcMsgBox.TextOkYes,
				dbcMsgBox.TextNo,
				dbcMsgBox.TextCancel,
				dbcMsgBox.IgnoreBackButton,
				ReceiveFun
				);
		}
		return false;
	}

	/// <summary>
	/// 메시지 박스 UI를 활성화하면서 메시지 박스를 출력하도록 지정한다.
	/// 원격지 상황에 대한 실시간 이벤트 처리를 요하는 UI의 경우 사용.
	/// (예 : 커넥션 이슈)
	/// </summary>
	/// <param name="ReceiveFun">선택한 버튼 값을 받을 수 있는 메서드 설정.</param>
	/// <returns></returns>
	public bool Show(Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun)
	{
		gameObject.SetActive(true);
		m_ShowCount++;

		// This overload only shows the object and stores the callback; text, buttons and
		// back-button state are left as they were.
		DelegateFunc = new OnDelegateEvenHandler(ReceiveFun);

		return true;
	}
	
	private void SetButtonActive(UIButton button, bool active, EventDelegate del = null, string childlabelText = "")
	{
		RsUtil.SetActive(button, active);

		if (active == true)
		{
			// Cleared before adding so a reused box never fires the handler from an earlier Show.
			button.onClick.Clear();
			button.onClick.Add(del);
			RsUtil.SetChildLabelText(button.gameObject, childlabelText);
		}
	}
	
	private EventDelegate onButtonOkDelegate;
	private EventDelegate onButtonNoDelegate;
	private EventDelegate onButtonCancelDelegate;

	/// <summary>
	/// DS messagebox
	/// 메시지 박스 UI를 활성화하면서 메시지 박스를 출력하도록 지정한다.
	/// </summary>
	/// <param name="refGameString">메세지 박스에 출력할 문자열 테이블.</param>
	/// <param name="messageBoxType">메시지 박스의 종류.</param>
	/// <param name="outputString">출력할 문자열.</param>
	/// <param name="okyesText">ok/yes버튼에 들어갈 문자열테이블 값. 입력하지 않으면 기본적으로 Ok </param>
	/// <param name="noText">no버튼에 들어갈 문자열테이블 값. 입력하지 않으면 기본적으로 No </param>
	/// <param name="cancelText">cancel버튼에 들어갈 문자열테이블 값 입력하지 않으면 기본적으로 Cancel</param>
	/// <param name="ignoreBackButton">폰 BackButton 이벤트 사용유무. 인트로 화면 처럼 아무것도 없는 UI에서 BackButton 시 게임 종료 막는데 사용.</param>
	/// <param name="ReceiveFun">선택한 버튼 값을 받을 수 있는 메서드 설정.</param>
	/// <param name="insertParams">문자열에 삽입할 가변 매개변수 목록.</param>
	/// <returns></returns>
	public bool Show(Ref_MessageBox refGameString, Type_MessageBoxKind messageBoxType, string outputString, string okyesText, string noText, string cancelText, bool ignoreBackButton, Action<RsUIMessageBox, Type_MessageBoxResult> ReceiveFun, params object[] insertParams)
	{
		// Back-button handlers are toggled on every Show because a pooled box may keep the setting
		// of its previous use.
		if (BackButtonHandlers != null)
		{
			for (int i = 0; i < BackButtonHandlers.Length; ++i)
			{
				// 인트로 화면에서는 메시지박스가 출력되어도 BackButton 비활성화.
				if (ignoreBackButton) BackButtonHandlers[i].enabled = false;
				else BackButtonHandlers[i].enabled = true;
			}
		}

		// Hidden first so ShowWindow shows it again from a known state.
		HideForAccess();
		m_ShowCount++;

		RsUIWindow.ShowWindow(this);

		m_IgnoreBackButton = ignoreBackButton;
		m_CurrentOutputString = outputString;
		m_CurrentMessageBoxID = refGameString;
		m_CurrentMessageBoxType = messageBoxType;
		CurrentFreeBundleString = Ref_FreeBundleString.Max;

		if (m_MessageText != null)
		{
			// With insert parameters the text is formatted from the table; otherwise outputString
			// is shown as is.
			if (insertParams != null && insertParams.Length > 0)
			{
				m_MessageText.text = RsString.GetWithFormat(refGameString, outputString, insertParams);
			}
			else
			{
				m_MessageText.text = outputString;
			}
		}

		//입력되어있지 않으면 기본값, 혹은 입력되어있으면 그 텍스트.
		string okyesbuttonText = !string.IsNullOrEmpty(okyesText) ? okyesText : m_strButtonOk;
		string noButtonText = !string.IsNullOrEmpty(noText) ? noText : m_strButtonNo;
		string cancelButtonText = !string.IsNullOrEmpty(cancelText) ? cancelText : m_strButtonCancel;

		switch (m_CurrentMessageBoxType)
		{
			case Type_MessageBoxKind.None:
				// None and the disabled InputOkCancel return false after the window has already
				// been shown, with its buttons left as before.
				return false;
			case Type_MessageBoxKind.Ok:
				SetButtonActive(m_Type1_Button_Ok, true, onButtonOkDelegate, okyesbuttonText);
				SetButtonActive(m_Type2_Button_Ok, false, null, string.Empty);
				SetButtonActive(m_Type2_Button_Close, false, null, string.Empty);
				SetButtonActive(m_Type2_Button_Cancel, false, null, string.Empty);
				break;
			case Type_MessageBoxKind.Cancel:
				SetButtonActive(m_Type1_Button_Ok, true, onButtonCancelDelegate, cancelButtonText);
				SetButtonActive(m_Type2_Button_Ok, false, null, string.Empty);
				SetButtonActive(m_Type2_Button_Close, false, null, string.Empty);
				SetButtonActive(m_Type2_Button_Cancel, false, null, string.Empty);
				break;
			case Type_MessageBoxKind.OkCancel:
				SetButtonActive(m_Type1_Button_Ok, false, null, string.Empty);
				SetButtonActive(m_Type2_Button_Ok, true, onButtonOkDelegate, okyesbuttonText);
				SetButtonActive(m_Type2_Button_Close, false, null, string.Empty);
				SetButtonActive(m_Type2_Button_Cancel, true, onButtonCancelDelegate, cancelButtonText);
				break;
			case Type_MessageBoxKind.YesNoCancel:
				SetButtonActive(m_Type1_Button_Ok, false, null, string.Empty);
				SetButtonActive(m_Type2_Button_Ok, true, onButtonOkDelegate, okyesbuttonText);
				// In YesNoCancel the cancel-position button acts as No and the top Close button
				// acts as Cancel.
				SetButtonActive(m_Type2_Button_Cancel, true, onButtonNoDelegate, noButtonText);
				SetButtonActive(m_Type2_Button_Close, true, onButtonCancelDelegate, cancelButtonText);
				break;
			case Type_MessageBoxKind.InputOkCancel:
				RsDebug.LogError(eRsDebug.Critical, "RsUIMessageBox.Type is {0}. Disabled Type.", m_CurrentMessageBoxType);
				return false;
		}

		// A null callback clears the stored one, so a pooled box closed without an answer does not
		// run its earlier callback on this use.
		if (ReceiveFun != null)
		{
			DelegateFunc = new OnDelegateEvenHandler(ReceiveFun);
		}
		else
		{
			DelegateFunc = null;
		}

		EventExecuteUpdateInfo();

		return true;
	}
	#endregion

	#region 버튼이벤트.
	public void OnButtonOk()
	{
		SendResult(Type_MessageBoxResult.OkYes);
	}

	public void OnButtonNo()
	{
		SendResult(Type_MessageBoxResult.No);
	}

	public void OnButtonCancel()
	{
		SendResult(Type_MessageBoxResult.Cancel);
	}
	#endregion

	/// <summary>
	/// 메시지 박스를 종료한다. 종료 시 UI는 Hide상태로 변경되고, Desapwn된다.
	/// </summary>
	public void CloseMsgBox()
	{
		RsUIWindow.CloseWindow(this);
	}

	protected override void OnHideAfter()
	{
		base.OnHideAfter();

		// 가지고 있는 UI 프로세서의 배열 목록에서 자기 자신을 제거한다.
		if (m_UIProcessCommon != null)
		{
			m_UIProcessCommon.RemoveMsgBox(this);
		}
	}

	#region 버튼 결과 기본처리
	private void SendResult(Type_MessageBoxResult rgameString)
	{
		// A copy is kept so that if the callback calls Show again and sets a new callback, that
		// new one is not cleared below.
		OnDelegateEvenHandler delegateFun = DelegateFunc;
		int showCount = m_ShowCount;

		if (DelegateFunc != null)
		{
			DelegateFunc(this, rgameString);
		}

		//delegate 전송 중 원본 DelegateFunc가 변경되는것을 막기위한 구문.
		if (delegateFun == DelegateFunc)
		{
			DelegateFunc = null;
		}

		// The callback showed this box again; keep the new message open.
		if (showCount != m_ShowCount)
		{
			return;
		}

		// State is reset before closing so the box reads as empty while it hides.
		m_CurrentMessageBoxID = Ref_MessageBox.Max;
		m_CurrentMessageBoxType = Type_MessageBoxKind.Max;
		m_CurrentOutputString = string.Empty;
		CurrentFreeBundleString = Ref_FreeBundleString.Max;

		CloseMsgBox();
	}
	#endregion

	//다이얼, 인벤버튼, 설정, 상점 등등 다양한 곳에서 사용하고 있기때문에..
	//무조건 처리해줄수 밖에 없다.
	#region BackButton데이터
	public bool ExecuteBackButton()
	{
		// With the back button ignored, it is still reported as handled so nothing behind the box
		// reacts.
		if (m_IgnoreBackButton == false)
		{
			switch (m_CurrentMessageBoxType)
			{
				// An Ok-only box swallows the back button without closing, so the user must press
				// Ok.
				case Type_MessageBoxKind.Ok:
					//예 버튼 처리 시 뒤로 가기 무시
					return true;
				case Type_MessageBoxKind.Cancel:
					SendResult(Type_MessageBoxResult.Cancel);
					break;
				case Type_MessageBoxKind.OkCancel:
					SendResult(Type_MessageBoxResult.Cancel);
					break;
				case Type_MessageBoxKind.YesNoCancel:
					SendResult(Type_MessageBoxResult.Cancel);
					break;
				case Type_MessageBoxKind.InputOkCancel:
					SendResult(Type_MessageBoxResult.Cancel);
					break;
				default:
					// Returns false only when no box kind is current, letting the back button pass
					// on.
					return false;
			}
		}
		return true;
	}
	#endregion
}
