/*
 * Signed-in player, built from the "player" dictionary of a synchronous broker request.
 */
using System.Collections.Generic;

namespace Valrinor.SDK
{
    /// <summary>
    /// The signed-in player.
    /// </summary>
    [System.Serializable]
    public sealed class NZLocalPlayer : NZPlayer
    {
        internal NZLocalPlayer(Dictionary<string, object> dic) : base(dic)
        {
        }

        public static NZLocalPlayer currentPlayer
        {
            get
            {
                // Each read sends a new request and builds a new NZLocalPlayer; nothing is cached
                // between reads.
                return Internal.InterfaceBroker.Request("Valrinor://LocalPlayer.getCurrentPlayer",
                    () => null,
                    (code, description, contents) => new NZLocalPlayer((Dictionary<string, object>)contents["player"]))
                    .Acquire().content;
            }
        }
    }
}
