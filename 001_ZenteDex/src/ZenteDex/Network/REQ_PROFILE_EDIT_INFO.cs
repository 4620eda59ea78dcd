/*
 * Profile info edit with an int gender, a DateTime birthday, and a showbirthday flag.
 */
using System;

namespace ZenteDex.Network
{
    public class REQ_PROFILE_EDIT_INFO : Req_Base
    {
        public int gender;
        public DateTime birthday;
        public bool showbirthday;
    }
}
