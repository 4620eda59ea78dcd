/*
 * Sends client log records to the server through NZCore's request pipeline. Every public method
 * except AccumulateValue follows the same steps. Each checks that NZCore.instance.isAuthorized is
 * true, checks its own arguments, and builds a request with the matching NZSessionRequest factory.
 * It then passes that request to NZCore.instance.SendRequest together with a response handler. The
 * handler logs the result at debug or error level and passes it on to the caller's callback if one
 * was given. The class holds no state of its own; every call reads the shared NZCore.instance.
 */
using System;
using System.Collections.Generic;
using GalraLin.Internal;
using GalraLin.Common;

namespace GalraLin.SDK
{
  /// <summary>
  /// 로그 관련 서비스
  /// </summary>        
  public sealed class NZLogBucket
  {
    /// <summary>
    /// 정해진 항목에 맞춰 SDK를 통해 로그를 남깁니다
    /// </summary>
    /// <param name="code">정해진 code.</param>
    /// <param name="tag1">정해진 tag1.</param>
    /// <param name="tag2">정해진 tag2.</param>
    /// <param name="body">발생 원인 등 부가 재보.</param>
    /// <param name="callback">결과 통보를 처리할 콜백 함수.</param>
    public static void SendLog(string code, string tag1, string tag2, Dictionary<string, object> body, Action<NZResult> callback)
    {
      // The authorization check runs before the argument checks, so an unauthorized call with an
      // empty code gets 3002, not 4000. Whenever AssertCallback returns true, the method returns
      // before any request is built.
      if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(3002), callback)) {
        return;
      }

      // Only code must be non-empty; tag1 and tag2 go to LogRequest as given, null or empty
      // included.
      if (NZCore.instance.AssertCallback(!String.IsNullOrEmpty(code), new NZResult(4000, "code is invalid"), callback)) {
        return;
      }

      // body may be an empty dictionary but not null.
      if (NZCore.instance.AssertCallback(!(body == null), new NZResult(4000, "body is invalid"), callback)) {
        return;
      }

      NZSessionRequest request = NZSessionRequest.LogRequest(code, tag1, tag2, body);

      // The handler's content argument is not read; only result is passed on to the callback.
      NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) => {
        // The try covers only the logging calls, so an exception from result.ToString or NZDebug
        // is caught here instead of escaping the handler.
        try {
          if(result.isSuccess) {
            NZDebug.Debug("NZLogBucket::SendLog result : " + result.ToString());
          }
          else {
            NZDebug.Error("NZLogBucket::SendLog result : " + result.ToString());
          }
        }
        catch(Exception e) {
          NZDebug.Exception(e);

          // Replacing result with code 4001 and the exception text means the callback still runs
          // after a logging failure. It then sees a failure instead of the server's original
          // result.
          result = new NZResult(4001, e.ToString());
        }

        // A null callback is accepted; the request is still sent and its result is only logged.
        if (callback != null) {
          callback(result);
        }
      });
    }

    /// <summary>
    /// 특정 이벤트 SDK 를 통해 클라이언트 로그를 남김 
    /// </summary>
    /// <param name="eventId">특정 이벤트 코드.</param>
    /// <param name="eventData">필요할 경우 Event 와 관련된 데이터나 키값를 입력할 수 있습니다.</param>
    /// <param name="callback">결과 통보를 처리할 콜백 함수.</param>
    public static void SendEventLog(string eventId, Dictionary<string, object> eventData, Action<NZResult> callback)
    {
      if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(3002), callback)) {
        return;
      }

      // Only eventId is checked; eventData is passed to EventLogRequest without a null check.
      if (NZCore.instance.AssertCallback(!String.IsNullOrEmpty(eventId), new NZResult(4000, "eventId is invalid"), callback)) {
        return;
      }

      // Unlike the profile calls in the other files, this factory is given no authData; only the
      // event id and data are passed.
      NZSessionRequest request = NZSessionRequest.EventLogRequest(eventId, eventData);

      NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) => {
        try {
          if (result.isSuccess) {
            NZDebug.Debug("NZLogBucket::SendEventLog result : " + result.ToString());
          }
          else {
            NZDebug.Error("NZLogBucket::SendEventLog result : " + result.ToString());
          }
        }
        catch (Exception e) {
          NZDebug.Exception(e);

          result = new NZResult(4001, e.ToString());
        }

        if (callback != null) {
          callback(result);
        }
      });
    }

    /// <summary>
    /// 유저의 액션 로그를 서버로 전송
    /// </summary>
    /// <param name="logBody">전송할 로그 데이터.</param>
    /// <param name="callback">결과 통보를 처리할 콜백 함수.</param>
    public static void WriteActionLog(Dictionary<string, object> logBody, Action<NZResult> callback)
    {
      if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(3002), callback)) {
        return;
      }

      // A null logBody is rejected with code 4000 and the text "body is invalid", the same text
      // SendLog uses for its body.
      if (NZCore.instance.AssertCallback(!(logBody == null), new NZResult(4000, "body is invalid"), callback)) {
        return;
      }

      // WriteActionLog, WriteNetworkLog, WriteRoundLog, WriteItemLog and WriteResourceLog differ
      // only in the factory they call and the method name in their log lines.
      NZSessionRequest request = NZSessionRequest.WriteActionLogRequest(logBody);

      NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) => {
        try {
          if (result.isSuccess) {
            NZDebug.Debug("NZLogBucket::WriteActionLog result : " + result.ToString());
          }
          else {
            NZDebug.Error("NZLogBucket::WriteActionLog result : " + result.ToString());
          }
        }
        catch (Exception e) {
          NZDebug.Exception(e);

          result = new NZResult(4001, e.ToString());
        }

        if (callback != null) {
          callback(result);
        }
      });
    }

    /// <summary>
    /// 클라이언트 네트워크 활동에 대한 로그를 서버로 전송
    /// </summary>
    /// <param name="logBody">전송할 로그 데이터.</param>
    /// <param name="callback">결과 통보를 처리할 콜백 함수.</param>
    public static void WriteNetworkLog(Dictionary<string, object> logBody, Action<NZResult> callback)
    {
      if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(3002), callback)) {
        return;
      }

      if (NZCore.instance.AssertCallback(!(logBody == null), new NZResult(4000, "body is invalid"), callback)) {
        return;
      }

      // The network log body is passed to its factory as given; this method checks it for null
      // only.
      NZSessionRequest request = NZSessionRequest.WriteNetworkLogRequest(logBody);

      NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) => {
        try {
          if (result.isSuccess) {
            NZDebug.Debug("NZLogBucket::WriteNetworkLog result : " + result.ToString());
          }
          else {
            NZDebug.Error("NZLogBucket::WriteNetworkLog result : " + result.ToString());
          }
        }
        catch (Exception e) {
          NZDebug.Exception(e);

          result = new NZResult(4001, e.ToString());
        }

        if (callback != null) {
          callback(result);
        }
      });
    }

    /// <summary>
    /// 테이블 작업이 시작될때 서버로 상세 로그를 전송
    /// </summary>
    /// <param name="logBody">전송할 로그 데이터.</param>
    /// <param name="callback">결과 통보를 처리할 콜백 함수.</param>
    public static void WriteRoundLog(Dictionary<string, object> logBody, Action<NZResult> callback)
    {
      if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(3002), callback)) {
        return;
      }

      if (NZCore.instance.AssertCallback(!(logBody == null), new NZResult(4000, "body is invalid"), callback)) {
        return;
      }

      // Only null is rejected; the contents of logBody are not inspected, so an empty dictionary
      // still produces a request.
      NZSessionRequest request = NZSessionRequest.WriteRoundLogRequest(logBody);

      NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) => {
        try {
          if (result.isSuccess) {
            NZDebug.Debug("NZLogBucket::WriteRoundLog result : " + result.ToString());
          }
          else {
            NZDebug.Error("NZLogBucket::WriteRoundLog result : " + result.ToString());
          }
        }
        catch (Exception e) {
          NZDebug.Exception(e);

          result = new NZResult(4001, e.ToString());
        }

        if (callback != null) {
          callback(result);
        }
      });
    }

    /// <summary>
    /// 아이템의 생성 및 소멸과 관련된 로그를 서버로 전송
    /// </summary>
    /// <param name="logBody">전송할 로그 데이터.</param>
    /// <param name="callback">결과 통보를 처리할 콜백 함수.</param>
    public static void WriteItemLog(Dictionary<string, object> logBody, Action<NZResult> callback)
    {
      if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(3002), callback)) {
        return;
      }

      if (NZCore.instance.AssertCallback(!(logBody == null), new NZResult(4000, "body is invalid"), callback)) {
        return;
      }

      // Item and resource logs go through separate factories even though the checks before them
      // are the same.
      NZSessionRequest request = NZSessionRequest.WriteItemLogRequest(logBody);

      NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) => {
        try {
          if (result.isSuccess) {
            NZDebug.Debug("NZLogBucket::WriteItemLog result : " + result.ToString());
          }
          else {
            NZDebug.Error("NZLogBucket::WriteItemLog result : " + result.ToString());
          }
        }
        catch (Exception e) {
          NZDebug.Exception(e);

          result = new NZResult(4001, e.ToString());
        }

        if (callback != null) {
          callback(result);
        }
      });
    }

    /// <summary>
    /// 화폐의 생성 및 소멸과 관련된 로그를 서버로 전송
    /// </summary>
    /// <param name="logBody">전송할 로그 데이터.</param>
    /// <param name="callback">결과 통보를 처리할 콜백 함수.</param>
    public static void WriteResourceLog(Dictionary<string, object> logBody, Action<NZResult> callback)
    {
      if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(3002), callback)) {
        return;
      }

      if (NZCore.instance.AssertCallback(!(logBody == null), new NZResult(4000, "body is invalid"), callback)) {
        return;
      }

      NZSessionRequest request = NZSessionRequest.WriteResourceLogRequest(logBody);

      NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) => {
        try {
          if (result.isSuccess) {
            NZDebug.Debug("NZLogBucket::WriteResourceLog result : " + result.ToString());
          }
          else {
            NZDebug.Error("NZLogBucket::WriteResourceLog result : " + result.ToString());
          }
        }
        catch (Exception e) {
          NZDebug.Exception(e);

          // As in the other methods, a logging failure is turned into 4001 before the callback
          // runs, so the callback is reached on every path through the handler.
          result = new NZResult(4001, e.ToString());
        }

        if (callback != null) {
          callback(result);
        }
      });
    }

    /// <summary>
    /// Makes no request and reads none of category, action, label or value. If a callback is given,
    /// it is called at once, on the caller's thread, with code 200 and an empty message. There is
    /// no isAuthorized check, so the call reports 200 even when the session is not authorized.
    /// </summary>
    public static void AccumulateValue(string category, string action, string label, long value, Action<NZResult> callback)
    {
      if (callback != null) {
        callback(new NZResult(200, ""));
      }
    }
  }
}
