using System;
using System.Collections.Generic;
using GalraLin.Internal;
using GalraLin.Common;

namespace GalraLin.SDK
{
  /// <summary>
  /// NZInfodesk 데이터 모델.
  /// </summary>
  [Serializable]
  public sealed class NZInfodesk : NZObject<string, object>
  {
    #region Private static variables

    /// <summary>
    /// The string values of these keys must match the server's infodesk JSON field names exactly;
    /// the lookups below are case-sensitive dictionary lookups, unlike the status string parsing.
    /// </summary>
    private static readonly string keyAppUpdateStatus = "appVerStatus";
    private static readonly string keyAppLatestVersion = "verRecent";
    private static readonly string keyAppServiceStatus = "svcStatus";
    private static readonly string keyMarketUrl = "marketUrl";
    private static readonly string keyNotices = "notices";
    private static readonly string keyAppOption = "appOption";

    #endregion Private static variables

    #region Constructor

    /// <summary>
    /// Leaves notices and appOption null, because BuildSubitems runs only from the dictionary
    /// constructor; ToString on an instance built this way passes a null notices list to
    /// NZString.GetStringFromList.
    /// </summary>
    internal NZInfodesk()
    {
    }

    internal NZInfodesk(Dictionary<string, object> dic)
      : base(dic)
    {
      // Subitems are built once, at construction; later changes to the underlying dictionary do
      // not refresh notices or appOption.
      BuildSubitems();
    }

    #endregion

    /// <summary>
    /// 앱의 최신 infodesk 데이터입니다.
    /// </summary>
    [ResponseId("infodesk")]
    public static NZInfodesk currentInfodesk
    {
      // Reads whatever NZCore holds now, so the value can be null before the first response
      // carrying an "infodesk" entry has been processed.
      get { return NZCore.instance.infodesk; }
    }

    /// <summary>
    /// 앱 업데이트 상태입니다.
    /// </summary>
    public NZInfodeskAppUpdateStatus appUpdateStatus 
    {
      get {
        // A missing key or a null value comes through as null here, and the parser maps null to
        // Latest.
        string appUpdateStatusStr = this.GetValueOrDefault<string, string>(keyAppUpdateStatus, null);
        return GetAppUpdateStatusFromString(appUpdateStatusStr);
      }
    }

    /// <summary>
    /// 앱 서비스 상태입니다.
    /// </summary>
    public NZInfodeskAppServiceStatus appServiceStatus
    {
      get {
        // A missing or unrecognised service status falls through to Open in the parser, so absent
        // data never reports the service as closed.
        string appServiceStatusStr = this.GetValueOrDefault<string, string>(keyAppServiceStatus, null);
        return GetAppServiceStatusFromString(appServiceStatusStr);
      }
    }

    /// <summary>
    /// 앱 최신 버전 정보입니다.
    /// </summary>
    public string appLatestVersion
    {
      // Passed through as the server sent it; no version comparison is done here.
      get { return this.GetValueOrDefault<string, string>(keyAppLatestVersion, null); }
    }

    /// <summary>
    /// Store link for the update popup; null when the server omits it.
    /// </summary>
    public string marketUrl
    {
      get { return this.GetValueOrDefault<string, string>(keyMarketUrl, null); }
    }

    /// <summary>
    /// 앱 공지 정보 목록입니다.
    /// </summary>
    public List<NZInfodeskNotice> notices { get; internal set; }

    /// <summary>
    /// 앱 속성 정보입니다.
    /// </summary>
    public NZInfodeskAppOption appOption { get; internal set; }

    /// <summary>
    /// The app update status of the Infodesk.
    /// </summary>
    public enum NZInfodeskAppUpdateStatus
    {
      /// <summary>
      /// 앱이 최신 버전이므로 업데이트할 필요가 없음. 이때는 앱스토어 링크 및 업데이트 팝업을 표시하지 않으면 됨.
      /// </summary>
      Latest,

      /// <summary>
      /// 최신버전이 아니지만 업데이트 강제할 필요가 없음. 이때는 앱스토어 링크 및 업데이트 팝업(취소 버튼을 숨김) 표시(게임 플레이는 차단하지 않음)
      /// </summary>
      UpdateRecommended,

      /// <summary>
      /// 앱 업데이트 필수
      /// </summary>
      UpdateRequired,
    }

    /// <summary>
    /// 앱의 서비스 상태
    /// </summary>
    public enum NZInfodeskAppServiceStatus
    {
      /// <summary>
      /// 서비스 준비중
      /// </summary>
      Ready,

      /// <summary>
      /// 서비스 오픈
      /// </summary>
      Open,

      /// <summary>
      /// 서비스 중단
      /// </summary>
      Close,
    }

    public override string ToString ()
    {
      // Builds JSON-like text by hand with no escaping, so a quote inside marketUrl or a version
      // string yields text that is not valid JSON. Use it for logging only.
      return "{" +
        String.Format("\"appLatestVersion\":\"{0}\",\"appUpdateStatus\":\"{1}\",\"appServiceStatus\":\"{2}\",\"marketUrl\":\"{3}\",\"notices\":{4},\"appOption\":{5}", 
        appLatestVersion,
        GetAppUpdateStatusString(appUpdateStatus),
        GetAppServiceStatusString(appServiceStatus),
        marketUrl,
        NZString.GetStringFromList(notices),
        appOption
        ) +
        "}";
    }

    private void BuildSubitems()
    {
      // A missing appOption key gives an option object over an empty dictionary, so appOption is
      // never null here and its getters return null.
      appOption = new NZInfodeskAppOption(this.GetValueOrDefault(keyAppOption, new Dictionary<string, object>()));

      notices = new List<NZInfodeskNotice>();
      // Each element must be a Dictionary<string, object>, otherwise the cast below throws
      // InvalidCastException and construction fails. A missing key gives an empty list, never
      // null.
      List<object> noticeList = this.GetValueOrDefault(keyNotices, new List<object>());

      foreach (object notice in noticeList ?? new List<object>()) {
        notices.Add(new NZInfodeskNotice((Dictionary<string, object>)notice));
      }
    }

    /// <summary>
    /// 현재 기기를 화이트리스트에 등록하고 결과를 통보합니다.
    /// </summary>
    /// <param name="deviceNickname">등록할 기기 별칭</param>
    /// <param name="callback">결과 통보를 수신할 콜백함수</param>
    public static void RegisterWhitelist(string deviceNickname, Action<NZResult> callback)
    {
      // Uses the auth data held by NZCore at call time; nothing here checks isAuthorized, unlike
      // the other session calls.
      NZSessionRequest request = NZSessionRequest.registerWhitelistRequest(NZCore.instance.authData, deviceNickname);

      NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) => {
        try {
          if (result.isSuccess) {
            NZDebug.Debug("NZInfodesk::RegisterWhitelist result : " + result.ToString());
          }
          else {
            NZDebug.Error("NZInfodesk::RegisterWhitelist result : " + result.ToString());
          }
        }
        catch (Exception e) {
          NZDebug.Exception(e);

          // 4001 is the code this SDK uses in every request callback when local handling throws;
          // the exception text becomes the message.
          result = new NZResult(4001, e.ToString());
        }

        // The callback is optional and is invoked exactly once per response, with the original or
        // replaced result.
        if (callback != null) {
          callback(result);
        }
      });
    }

    private static string GetAppUpdateStatusString(NZInfodeskAppUpdateStatus appUpdateStatus)
    {
      if (appUpdateStatus == NZInfodeskAppUpdateStatus.Latest) {
        return "noNeedToUpdate";
      }

      if (appUpdateStatus == NZInfodeskAppUpdateStatus.UpdateRecommended) {
        return "updateRecommended";
      }

      if (appUpdateStatus == NZInfodeskAppUpdateStatus.UpdateRequired) {
        return "updateRequired";
      }

      // Unreachable for defined enum values; an out-of-range cast value serialises as
      // "noNeedToUpdate".
      return "noNeedToUpdate";
    }

    private static NZInfodeskAppUpdateStatus GetAppUpdateStatusFromString(string appUpdateStatusStr)
    {
      // Case-insensitive, so "UpdateRequired" and "updaterequired" both parse. Null compares
      // unequal to every literal and falls to the default.
      if (String.Equals(appUpdateStatusStr, "noNeedToUpdate", StringComparison.OrdinalIgnoreCase)) {
        return NZInfodeskAppUpdateStatus.Latest;
      }

      if (String.Equals(appUpdateStatusStr, "updateRecommended", StringComparison.OrdinalIgnoreCase)) {
        return NZInfodeskAppUpdateStatus.UpdateRecommended;
      }

      if (String.Equals(appUpdateStatusStr, "updateRequired", StringComparison.OrdinalIgnoreCase)) {
        return NZInfodeskAppUpdateStatus.UpdateRequired;
      }

      // Unknown or missing values are treated as Latest, so an unexpected server string never
      // forces an update.
      return NZInfodeskAppUpdateStatus.Latest;
    }

    private static string GetAppServiceStatusString(NZInfodeskAppServiceStatus appServiceStatus)
    {
      if (appServiceStatus == NZInfodeskAppServiceStatus.Ready) {
        return "ready";
      }

      if (appServiceStatus == NZInfodeskAppServiceStatus.Open) {
        return "open";
      }

      if (appServiceStatus == NZInfodeskAppServiceStatus.Close) {
        return "close";
      }

      // An out-of-range enum value serialises as "open", matching the parse default below.
      return "open";
    }

    private static NZInfodeskAppServiceStatus GetAppServiceStatusFromString(string appServiceStatusStr)
    {
      if (String.Equals(appServiceStatusStr, "ready", StringComparison.OrdinalIgnoreCase)) {
        return NZInfodeskAppServiceStatus.Ready;
      }

      if (String.Equals(appServiceStatusStr, "open", StringComparison.OrdinalIgnoreCase)) {
        return NZInfodeskAppServiceStatus.Open;
      }

      if (String.Equals(appServiceStatusStr, "close", StringComparison.OrdinalIgnoreCase)) {
        return NZInfodeskAppServiceStatus.Close;
      }

      // Default Open: absent or unrecognised service status never blocks play on the client.
      return NZInfodeskAppServiceStatus.Open;
    }

    /// <summary>
    /// 앱 속성 정보 데이터 모델.
    /// </summary>
    [Serializable]
    public sealed class NZInfodeskAppOption : NZObject<string, object>
    {
      #region Private static variables

      /// <summary>
      /// The property names say "agreement" while the wire keys say "termsOfService"; keep both in
      /// sync when renaming.
      /// </summary>
      private static readonly string keyAgreementUrl = "termsOfServiceUrl";
      private static readonly string keyAgreementVersion = "termsOfServiceVer";

      #endregion Private static variables

      internal NZInfodeskAppOption(Dictionary<string, object> dic)
        : base(dic)
      {

      }

      /// <summary>
      /// 이용약관 URL. 서버에 저장된 유저 이용약관 버전과 비교하여 업데이트가 필요한 경우 팝업하여 보여줘야 함.
      /// </summary>
      public string agreementUrl
      {
        get { return this.GetValueOrDefault<string, string>(keyAgreementUrl, null); }
      }

      /// <summary>
      /// 이용약관 버전.
      /// </summary>
      public string agreementVersion
      {
        get { return this.GetValueOrDefault<string, string>(keyAgreementVersion, null); }
      }

      public override string ToString ()
      {
        return "{" +
          String.Format("\"agreementUrl\":\"{0}\",\"agreementVersion\":\"{1}\"", 
          this.agreementUrl,
          this.agreementVersion
          ) +
          "}";
      }
    }

    /// <summary>
    /// 공지 데이터 모델.
    /// </summary>
    [Serializable]
    public sealed class NZInfodeskNotice : NZObject<string, object>
    {
      #region Private static variables

      private static readonly string keyNoticeId = "noticeId";
      private static readonly string keyMessage = "msg";
      private static readonly string keyLink = "link";
      private static readonly string keyDisplayRule = "displayRule";
      private static readonly string keyActionOnClose = "actionOnClose";

      #endregion Private static variables

      internal NZInfodeskNotice(Dictionary<string, object> dic)
        : base(dic)
      {

      }

      /// <summary>
      /// 공지 아이디입니다. 유저가 공지 보고 난 후 이 노티스 아이디를 다시 서버에 보내서 노티스 확인 요청을 할 수 있습니다.
      /// </summary>
      public string noticeId
      {
        get { return this.GetValueOrDefault<string, string>(keyNoticeId, null); }
      }

      /// <summary>
      /// 공지 메시지입니다.
      /// </summary>
      public string message
      {
        get { return this.GetValueOrDefault<string, string>(keyMessage, null); }
      }

      /// <summary>
      /// 공지 링크입니다.
      /// </summary>
      public string link
      {
        get { return this.GetValueOrDefault<string, string>(keyLink, null); }
      }

      /// <summary>
      /// 팝업 닫은 후 결과 코드
      /// </summary>
      public NZActionOnClose actionOnClose
      {
        // Yields None when the key is absent. How a present server value becomes the enum depends
        // on the GetValueOrDefault conversion.
        get { return this.GetValueOrDefault(keyActionOnClose, NZActionOnClose.None); }
      }

      /// <summary>
      /// 공지 표시 규칙입니다.
      /// </summary>
      public NZDisplayRule displayRule
      {
        // Defaults to Always, so a notice without a rule is shown again after every close.
        get { return this.GetValueOrDefault(keyDisplayRule, NZDisplayRule.Always); }
      }

      public override string ToString ()
      {
        return "{" +
          String.Format("\"noticeId\":\"{0}\",\"message\":\"{1}\",\"link\":\"{2}\",\"actionOnClose\":\"{3}\",\"displayRule\":\"{4}\"", 
          this.noticeId,
          this.message,
          this.link,
          this.actionOnClose,
          this.displayRule
          ) +
          "}";
      }

      /// <summary>
      /// 공지가 닫힌 이후에 결과로 반환할 값입니다.
      /// </summary>
      public enum NZActionOnClose
      {
        /// <summary>
        /// 공지가 닫힌 이후에 아무 행동도 하지 않습니다.
        /// </summary>
        None,

        /// <summary>
        /// 공지가 닫힌 이후에 App을 종료합니다.
        /// </summary>
        Terminate,
      }

      /// <summary>
      /// 공지 표시 규칙입니다.
      /// </summary>
      public enum NZDisplayRule
      {
        /// <summary>
        /// 유저가 공지를 닫은 이후로는 다시 표시하지 않습니다.
        /// </summary>
        Once,

        /// <summary>
        /// 공지를 닫은 이후로는 해당 일자에서는 다시 표시하지 않습니다.
        /// </summary>
        Daily,

        /// <summary>
        /// 공지를 닫은 이후에도 계속 표시합니다.
        /// </summary>
        Always,
      }
    }
  }
}
