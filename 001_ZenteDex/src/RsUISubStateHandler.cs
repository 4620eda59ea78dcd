#pragma warning disable 0219

using UnityEngine;

/// <summary>
/// Switches, cycles or presets the sub-state of the nearest RsUISubState; WaitSeconds above zero
/// defers the switch through Invoke.
/// </summary>
public class RsUISubStateHandler : MonoBehaviour
{
	/// <summary>
	/// Behavior of the handler.
	/// </summary>
	public enum eHandlerType
	{
		SetSubState = 0,          // SubState 설정
		WindowShow_SubStateChange,      // Window를 보여주면서 SubState 설정
		ToggleSubState  // SubState List에 설정해놓은 Sub State 토글
	}
	public eHandlerType	HandlerType;
	public RsUISubState	SubState;			// 있으면 있는 것을 직접 연결
	
	[RsEnumString(typeof(eRsUISubState))]
	public string SubStateName;				// Sub State 이름
	public float WaitSeconds;
	public bool IgnoreOnClick;

	protected string[] SubStateToggleNames;
	
	private void Awake()
	{
		// Falls back to the nearest RsUISubState up the hierarchy; when none is found, toggling
		// only logs a warning and setting does nothing.
		if(SubState == null)
			SubState = gameObject.GetComponentInParent<RsUISubState>();

		if(SubState != null)
			SubStateToggleNames = SubState.SubStateNames;
	}

	/// <summary>
	/// Called by the NGUI button when it is clicked.
	/// </summary>
	public void OnClick()
	{
		// During the tutorial IgnoreOnClick is replaced for each click, so only the tutorial's
		// target button passes; the inspector value counts only outside the tutorial.
		bool ignoreClick = IgnoreOnClick;
		if (Constants.IsStartTutorial && RsTutorialManager.GET != null) {
			if (RsTutorialManager.GET.OnCameraMoving)
				ignoreClick = true;
			else if (Constants.TUTO_Target_ButtonName.Equals(gameObject.name) ||
				RsTutorialManager.GET.Click_Target_Button_Name.Equals(gameObject.name))
					ignoreClick = false;
			else
					ignoreClick = true;
		}
		if(ignoreClick == false)
			OnSettingSubState();
	}

	public void OnSettingSubState()
	{
		if(HandlerType == eHandlerType.ToggleSubState) {
			if(SubState != null) {
				if(SubStateToggleNames != null && SubStateToggleNames.Length > 0) {
					string subStateName = string.Empty;
					// The cycle starts from the last sub-state when it is one of the toggle names,
					// otherwise from SubStateName.
					if(string.IsNullOrEmpty(SubState.LastSubStateName))
						subStateName = SubStateName;
					else {
						bool found = false;

						for(int i=0; i<SubStateToggleNames.Length; i++) {
							if(SubState.LastSubStateName == SubStateToggleNames[i]) {
								found = true;
								break;
							}
						}
						if(found)
							subStateName = SubState.LastSubStateName;
						else
							subStateName = SubStateName;
					}
					
					// A start name missing from the list leaves the index at 0, so the cycle moves
					// to the second entry.
					int lastIndex = 0;
					for(int i=0; i<SubStateToggleNames.Length; i++) {
						if(subStateName == SubStateToggleNames[i]) {
							lastIndex = i;
							break;
						}
					}
					
					// Wraps to the first entry; with three names, index 2 becomes 3 and then 0.
					lastIndex++;
					if(lastIndex >= SubStateToggleNames.Length)
						lastIndex = 0;
					
					// Overwrites the serialized SubStateName, so a later click starts from this
					// name when LastSubStateName is empty.
					SubStateName = SubStateToggleNames[lastIndex];
				} else {
					RsDebug.LogWarning(eRsDebug.UI, "RsUISubStateHandler.OnSettingSubState [ SubStateName is null or empty. ]");
				}
			} else {
				RsDebug.LogWarning(eRsDebug.UI, "RsUISubStateHandler.OnSettingSubState [ SubState is null. ]");
			}
		}

		if(HandlerType == eHandlerType.SetSubState ||
		   HandlerType == eHandlerType.ToggleSubState) {
			if(WaitSeconds <= 0)
				Do_SetState();
			else
				Invoke("Do_SetState", WaitSeconds);
		} else if(HandlerType == eHandlerType.WindowShow_SubStateChange) {
			// SubState 변경
			if(SubState != null) {
				// This mode only stores the name on the window for its next showing; it never
				// calls SetState.
				RsUIWindow win = SubState.GetComponent<RsUIWindow>();
				if(win != null) {
					win.CustomSubState = SubStateName;
				}
			}
		}
	}

	protected void Do_SetState()
	{
		if(SubState != null)
			SubState.SetState(SubStateName);
	}
}
