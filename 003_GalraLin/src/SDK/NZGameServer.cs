using System;
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
    public class NZGameServer
    {
        public enum NZGameServerConnectionState
        {
            Connected = 0,
            Disconnected,
            ConnectionFailed
        }

        [ResponseId("response")]
        public static void Request(string uri, Dictionary<string, object> header, Dictionary<string, object> body, long timeout, Action<NZResult, Dictionary<string, object>> callback)
        {
            NZDebug.Verbose("NZGameServer::Request : " + uri);
            // No authorization check and no null check on callback. A null callback throws when
            // the response arrives.
            NZGameServerSession.instance.SendRequest(new NZSessionRequest(uri, header, body), timeout, (NZResult result, Dictionary<string, object> content) =>
            {
                callback(result, content);
            });
        }

        /// <summary>
        /// GameServer 를 통해 전달되는 메시지에 대한 리스너를 등록한다.
        /// </summary>
        /// <param name="listener"></param>
        public static void RegisterGameServerMessageListener(Action<string, Dictionary<string, object>> listener)
        {
            // Registration is delegated to the shared session singleton, so listeners live as long
            // as that session.
            NZGameServerSession.instance.RegisterGameServerMessageListener(listener);
        }

        /// <summary>
        /// GameServer 를 통해 전달되는 메시지에 대한 리스너를 제거한다.
        /// </summary>
        /// <param name="listener"></param>
        public static void UnregisterGameServerMessageListener(Action<string, Dictionary<string, object>> listener)
        {
            // Removal goes to the same session. Pass the same delegate instance that was
            // registered.
            NZGameServerSession.instance.UnregisterGameServerMessageListener(listener);
        }

        /// <summary>
        /// GameServer에 대한 연결 상태 변화에 대한 리스너를 등록한다.
        /// </summary>
        /// <param name="listener"></param>
        public static void RegisterGameServerConnectionListener(Action<NZGameServerConnectionState, NZResult> listener)
        {
            // Listeners receive the new state together with a result describing the change.
            NZGameServerSession.instance.RegisterGameServerConnectionListener(listener);
        }

        /// <summary>
        /// GameServer에 대한 연결 상태 변화에 대한 리스너를 제거한다.
        /// </summary>
        /// <param name="listener"></param>
        public static void UnregisterGameServerConnectionListener(Action<NZGameServerConnectionState, NZResult> listener)
        {
            NZGameServerSession.instance.UnregisterGameServerConnectionListener(listener);
        }

    }
}
