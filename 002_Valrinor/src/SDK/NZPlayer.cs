/*
 * Reads a player record from a server reply dictionary and loads players by id. Each loader sends
 * one request through InterfaceBroker.Request, turns the reply into NZPlayer objects and blocks on
 * Acquire. The out and callback overloads reuse that blocking call, and the callback ones pass it
 * to Async.RunAsync. Values are read lazily from the wrapped dictionary, with defaults when a key
 * is absent.
 */
using System.Collections.Generic;
using Valrinor.SDK.Internal;

namespace Valrinor.SDK
{
    [System.Serializable]
    public class NZPlayer : NZObject<string, object>
    {
        private static readonly string keyPlayerId = "playerId";
        private static readonly string keyCustomProperty = "customProperty";

        public string playerId {
            get {
                return this.GetValueOrDefault<string, string>(keyPlayerId, null);
            }
        } 

        internal Dictionary<string, object> customProperty {
            get {
                // Never returns null: a missing key gives the default empty dictionary, and a
                // stored null is replaced by a new empty one.
                return this.GetValueOrDefault<string, Dictionary<string, object>>(keyCustomProperty, new Dictionary<string, object>()) ?? new Dictionary<string, object>();
            }
        } 

        public string GetCustomProperty(string key)
        {
            if (customProperty == null)
                return null;

            if (!customProperty.ContainsKey(key))
                return null;

            // Stored values are cast to string, so a non-string value under the key throws
            // InvalidCastException.
            return (string)customProperty[key];
        }
            
        internal NZPlayer()
        {
        }

        internal NZPlayer(Dictionary<string, object> dic) : base(dic)
        {
        }

        /* Public Static Methods */
        public static NZResult<List<NZPlayer>> LoadPlayers(List<string> playerIds)
        {            
            using (new Valrinor.Internal.Logger()) {
                // Request takes the method address, a lambda that builds the parameters, and a
                // converter from the reply code, description and contents to the content. Acquire
                // is called without the main-thread check, so this blocks whatever thread calls
                // it.
                return Internal.InterfaceBroker.Request(
                    "Valrinor://Player.loadPlayers",
                    () => new Dictionary<string, object> {
                        {"playerIds", playerIds}
                    },
                    (code, description, contents) => {
						List<NZPlayer> players = new List<NZPlayer> ();
                        // On any non-success code the content is an empty list rather than null.
                        if (code == NZResult.NZResultCode.Success) {
							// The reply must hold "players" as a Dictionary<string, object> array,
							// and each entry becomes one NZPlayer.
							foreach (var playerDic in (Dictionary<string, object>[])contents ["players"]) {
                                players.Add(new NZPlayer(playerDic));
                            }
                        }
						return players;
                    }
                ).Acquire();
            }
        }
			
        public static NZResult LoadPlayers(List<string> playerIds, out List<NZPlayer> players)
        {
			NZResult<List<NZPlayer>> result = LoadPlayers (playerIds);
			// The list built by the converter, which is empty when the request failed.
			players = result.content;
			return result;
		}

        public static void LoadPlayers(List<string> platformIds, System.Action<NZResult<List<NZPlayer>>> callback)
        {
			Async.RunAsync (() => LoadPlayers (platformIds), callback);
		}

        public static void LoadPlayers(List<string> platformIds, System.Action<NZResult, List<NZPlayer>> callback)
		{
			Async.RunAsync (() => LoadPlayers (platformIds), callback);
		}

        public static NZResult<Dictionary<string, NZPlayer>> LoadPlayersWithIdpIds(List<string> idpIds)
		{
			using (new Valrinor.Internal.Logger()) {
				return Internal.InterfaceBroker.Request(
					"Valrinor://Player.loadPlayersWithIdpIds",
					() => new Dictionary<string, object> {
						{"idpIds", idpIds}
					},
					(code, description, contents) => {
						Dictionary<string, NZPlayer> players = new Dictionary<string, NZPlayer>();
						if (code == NZResult.NZResultCode.Success) {
							// Here "players" is a dictionary, and each of its keys maps to the
							// NZPlayer built from its value.
							foreach (KeyValuePair<string, object> kv in (Dictionary<string, object>)contents ["players"]) {
								players [kv.Key] = new NZPlayer ((Dictionary<string, object>)kv.Value);
							}
						}
						return players;
					}
				).Acquire();
			}
		}

        public static NZResult LoadPlayersWithIdpIds(List<string> idpIds, out Dictionary<string, NZPlayer> players)
        {
            NZResult<Dictionary<string, NZPlayer>> result = LoadPlayersWithIdpIds (idpIds);
			players = result.content;
			return result;
		}

        public static void LoadPlayersWithIdpIds(List<string> idpIds, System.Action<NZResult<Dictionary<string, NZPlayer>>> callback)
		{
			Async.RunAsync (() => LoadPlayersWithIdpIds (idpIds), callback);
		}

        public static void LoadPlayersWithIdpIds(List<string> idpIds, System.Action<NZResult, Dictionary<string, NZPlayer>> callback)
		{
			Async.RunAsync (() => LoadPlayersWithIdpIds (idpIds), callback);
		}
            

        /// <summary>
        /// Player-specific reply codes. The enum below holds the same two values, and 461 and 463
        /// also appear under other names in NZResult's code enum.
        /// </summary>
        public class NZPlayerResultCode
        {
            public static readonly int PlayerPunishment = 461;
			public static readonly int PlayerUnregistered = 463;
        }

        public enum _NZPlayerResultCode
        {
            PlayerPunishment = 461,
            PlayerUnregistered = 463
        }
    }
}
