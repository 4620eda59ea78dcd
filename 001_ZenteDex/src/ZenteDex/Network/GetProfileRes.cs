/*
 * Reply with a UserProfile and the UserDressroomItem list in equipedDressroomItems.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetProfileRes : Res_Valrinor
    {
        public UserProfile profile;
        public List<UserDressroomItem> equipedDressroomItems;
    }
}
