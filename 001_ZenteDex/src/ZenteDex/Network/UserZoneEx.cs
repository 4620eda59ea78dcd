/*
 * A UserZone plus a list of its field objects.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class UserZoneEx : UserZone
    {
        public List<UserFieldObject> fieldObjects;
    }
}
