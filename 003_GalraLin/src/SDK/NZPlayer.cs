/*
 * Represents a player as a string-keyed dictionary that exposes its id, language code and a custom
 * property map, and provides static calls that load players from the server. Both loaders check
 * authorization and a non-empty id list through NZCore.instance.AssertCallback, then send an
 * NZSessionRequest. They wrap each returned dictionary in an NZPlayer, and report through the
 * callback whether the call succeeded, failed or threw. A failed or throwing call always yields a
 * null collection. A successful one yields an empty or filled collection.
 */
using GalraLin.Common;
using GalraLin.Internal;
using System;
using System.Collections.Generic;


namespace GalraLin.SDK
{
    [Serializable]
	public class NZPlayer : NZObject<string, object>
    {
        internal NZPlayer() { }

        internal NZPlayer(Dictionary<string, object> dic) : base(dic) { }

        private static readonly string keyPlayerId = "playerId";

        private static readonly string keyLanguageCode = "lang";

        private static readonly string keyCustomProperty = "customProperty";


        public string playerId { get { return GetValueOrDefault(keyPlayerId, (string)null); } }

        public string languageCode { get { return GetValueOrDefault(keyLanguageCode, (string)null); } }

        /// <summary>
        /// When no map is stored, the getter returns a new empty dictionary on each read. Anything
        /// added to that returned map is not kept unless it is assigned back through the internal
        /// setter.
        /// </summary>
        internal Dictionary<string, object> customProperty { get { return GetValueOrDefault(keyCustomProperty, new Dictionary<string, object>()); } set { this[keyCustomProperty] = value; } }

        /// <summary>
        /// The output holds only playerId and the property map, which is serialized by NZJson.
        /// languageCode and any other stored keys are left out.
        /// </summary>
        public override string ToString()
        {
            return "{" + string.Format("\"playerId\":\"{0}\",\"customProperty\":{1}", this.playerId, NZJson.ObjectToJson(customProperty)) + "}";
        }

        /// <summary>
        /// Returns null when the map is null or lacks the key.
        /// </summary>
        public string GetCustomProperty(string key)
        {
            if (customProperty == null)
            {
                return null;
            }

            if (!customProperty.ContainsKey(key))
            {
                return null;
            }

            // The cast throws InvalidCastException if the stored value is not a string. A number,
            // for example, is not converted.
            return (string)customProperty[key];
        }


        public enum NZPlayerResultCode
        {
            PlayerPunishment = 461,
            PlayerUnregistered = 463

        }

        #region PlayerAPIs

        [ResponseId("players")]
        public static void LoadPlayers(List<string> playerIds, Action<NZResult, List<NZPlayer>> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResult.ResultCode.SDKNeedAccount), null, callback)) { return; }

            // This rejects both a null list and an empty list, before any request is sent.
            if (NZCore.instance.AssertCallback((playerIds != null && playerIds.Count > 0), new NZResult(NZResult.ResultCode.SDKArgumentException, "playerIds is invalid"), null, callback)) { return; }

            NZSessionRequest request = NZSessionRequest.LoadPlayersRequest(playerIds);

            NZCore.instance.SendRequest(request, (result, content) =>
            {
                // players stays null on failure. On success it becomes a list, which is empty when
                // the reply has no "players" key.
                List<NZPlayer> players = null;
                try
                {
                    if (result.isSuccess)
                    {
                        players = new List<NZPlayer>();
                        if (content.ContainsKey("players"))
                        {
                            List<object> plyList = (List<object>)content["players"];
                            foreach (Dictionary<string, object> ply in plyList)
                            {
                                players.Add(new NZPlayer(ply));
                            }
                        }

                        NZDebug.Debug(string.Format("NZPlayer::LoadPlayers result : {0}", result.ToString()));
                    }
                    else
                    {
                        NZDebug.Error(string.Format("NZPlayer::LoadPlayers result : {0}", result.ToString()));
                    }
                }
                catch (Exception ee)
                {
                    NZDebug.Exception(ee);
                    result = new NZResult(NZResult.ResultCode.OtherReason, ee.ToString());
                    // Unlike a partial parse that keeps what it has, this discards any players
                    // already added, so an exception always yields null.
                    players = null;
                }

                if (callback != null)
                {
                    callback(result, players);
                }
            });
        }

        [ResponseId("players")]
        public static void LoadPlayersWithIdpIds(List<string> idpIds, Action<NZResult, Dictionary<string, NZPlayer>> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResult.ResultCode.SDKNeedAccount), null, callback)) { return; }

            if (NZCore.instance.AssertCallback((idpIds != null && idpIds.Count > 0), new NZResult(NZResult.ResultCode.SDKArgumentException, "idpIds is invalid"), null, callback)) { return; }

            // The lookup uses the idpCode of the account currently signed in, so the ids passed in
            // are read as ids from that same provider.
            NZSessionRequest request = NZSessionRequest.LoadPlayersWithIdpIdsRequest(NZCore.instance.account.idpCode, idpIds);

            NZCore.instance.SendRequest(request, (result, content) =>
            {
				Dictionary<string, NZPlayer> players = null;
				try
                {
                    if (result.isSuccess)
                    {
                        players = new Dictionary<string, NZPlayer>();
                        if (content.ContainsKey("players"))
                        {
                            List<object> plyList = (List<object>)content["players"];
                            foreach (Dictionary<string, object> ply in plyList)
                            {
                                NZPlayer p = new NZPlayer(ply);

                                // A player without an "idpId" entry is dropped, because the
                                // dictionary has no key to file it under. So the result can hold
                                // fewer entries than were returned.
                                if(p.GetDictionary().ContainsKey("idpId"))
                                {
                                    string idpId = (string)p.GetDictionary()["idpId"];

                                    // When two players share an idpId, the first one is kept. For
                                    // example, two entries with idpId "a" leave only the first
                                    // under "a".
                                    if (!players.ContainsKey(idpId))
                                    {
                                        players[idpId] = p;
                                    }
                                }
                                 
                            }
                        }

                        NZDebug.Debug(string.Format("NZPlayer::LoadPlayersWithIdpIds result : {0}", result.ToString()));
                    }
                    else
                    {
                        NZDebug.Error(string.Format("NZPlayer::LoadPlayersWithIdpIds result : {0}", result.ToString()));
                    }
                }
                catch (Exception ee)
                {
                    NZDebug.Exception(ee);
                    result = new NZResult(NZResult.ResultCode.OtherReason, ee.ToString());
                    players = null;
                }

				if (callback != null)
				{
					callback(result, players);
				}
			});
		}

        #endregion PlayerAPIs
    }
}
