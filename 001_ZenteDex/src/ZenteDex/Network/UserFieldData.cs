/*
 * A player's fields, zones and placed field objects as three lists, with the player id.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserFieldData
    {
        public string playerId;
        public List<UserField> fields;
        public List<UserZone> zones;
        public List<UserFieldObject> fieldObjects;
    }
}
