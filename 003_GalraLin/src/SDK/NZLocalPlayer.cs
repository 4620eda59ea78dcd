using System;
using System.Collections.Generic;
using GalraLin.Internal;
using GalraLin.Common;

namespace GalraLin.SDK
{
  /// <summary>
  /// 현재 인증된 사람의 정보를 제공합니다.
  /// </summary>
  /// <remarks>
  /// 모든 로컬 유저 관련 API는 ValrinorSDK.Authenticate() 를 호출하여 로그인한 다음 사용할 수 있습니다.
  /// [참고] ValrinorSDK.Authenticate()
  /// </remarks>
  [Serializable]
  public sealed class NZLocalPlayer : NZPlayer
  {
    #region Constructor

    public NZLocalPlayer () : base()
    {
    }

    public NZLocalPlayer(Dictionary<string, object> dic) : base(dic)
    {
    }

    #endregion
    /// <summary>
    /// 마지막으로 처리된 응답에 포함되었던 최신 로컬 플레이어 정보입니다.
    /// </summary>
    [ResponseId("player")]
    public static NZLocalPlayer currentPlayer { 
      // Replaced by NZCore whenever a response carries a "player" entry, so a stored reference to
      // an older instance can go stale.
      get { return NZCore.instance.localPlayer; }
    }

    /// <summary>
    /// 현재 로그인 중인 플레이어의 임의의 Key-Value pair 데이터를 저장하고 결과를 통지합니다.
    /// </summary>
    /// <param name="key">유저 키값</param>
    /// <param name="value">유저 데이터 값</param>
    /// <param name="callback">결과 통보를 수신할 콜백함수</param>
    public void SaveCustomProperty (string key, string value, Action<NZResult> callback)
    {
      // Checks run in order: authorization first (3002), then key, then value (4000).
      // AssertCallback returning true means the callback was already sent with that result.
      if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(3002), callback)) {
        return;
      }

      if (NZCore.instance.AssertCallback(!String.IsNullOrEmpty(key), new NZResult(4000, "key is invalid"), callback)) {
        return;
      }

      // An empty string counts as invalid, so this method cannot store "" as a value;
      // SaveCustomProperties does not check individual values.
      if (NZCore.instance.AssertCallback(!String.IsNullOrEmpty(value), new NZResult(4000, "value is invalid"), callback)) {
        return;
      }

      Dictionary<string, object> temp = new Dictionary<string, object>();
      temp.Add(key, (object)value);

      this.SaveCustomProperties(temp, callback);
    }

    /// <summary>
    /// 현재 로그인 중인 플레이어의 임의의 Key-Value pair 데이터를 저장하고 결과를 통보합니다.
    /// </summary>
    /// <param name="customProperties">Key-Value 형태로 저장할 데이터 셋</param>
    /// <param name="callback">결과 통보를 수신할 콜백함수</param>
    public void SaveCustomProperties (Dictionary<String, System.Object> customProperties, Action<NZResult> callback)
    {
      if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(3002), callback)) {
        return;
      }

      // An empty dictionary passes this check and is still sent to the server.
      if (NZCore.instance.AssertCallback(!(customProperties == null), new NZResult(4000, "customProperties is invalid"), callback)) {
        return;
      }
      NZSessionRequest request = NZSessionRequest.SaveCustomPropertiesRequest(NZCore.instance.authData, customProperties);
      NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) => {
        try {
          if (result.isSuccess) {
            // 로컬 플레이어의 커스텀 속성을 갱신한다.
            Dictionary<string, object> oldDic;

            // Updates a copy and then swaps it in, so readers of the old dictionary never see a
            // half-applied merge. Keys are only added or overwritten here, never deleted.
            if (currentPlayer.customProperty != null) {
              oldDic = new Dictionary<string, object>(currentPlayer.customProperty);
            } else {
              oldDic = new Dictionary<string, object>();
            }

            // Merge example: old {a:1, b:2} plus saved {b:3, c:4} gives {a:1, b:3, c:4}.
            foreach (KeyValuePair<string, object> item in customProperties) {
              if (oldDic.ContainsKey(item.Key)) {
                oldDic.Remove(item.Key);
              }

              oldDic.Add(item.Key, item.Value);
            }

            // Writes to currentPlayer, not this, so calling the method on another NZLocalPlayer
            // instance updates the player NZCore holds.
            currentPlayer.customProperty = oldDic;

            NZDebug.Debug("NZLocalPlayer::SaveCustomProperties result : " + result.ToString());
          }
          else {
            NZDebug.Error("NZLocalPlayer::SaveCustomProperties result : " + result.ToString());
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
  }

}
