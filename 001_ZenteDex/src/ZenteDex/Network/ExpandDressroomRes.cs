/*
 * Reply to a dressroom expansion, carrying the dressroomId and a UserMoney value.
 */
namespace ZenteDex.Network
{
    public class ExpandDressroomRes : Res_Valrinor
    {
        public int dressroomId;
        public UserMoney money;
    }
}
