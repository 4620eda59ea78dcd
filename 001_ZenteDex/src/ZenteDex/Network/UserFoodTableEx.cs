/*
 * Adds the eater's nickname and profile URL to a UserFoodTable.
 */
namespace ZenteDex.Network
{
    public class UserFoodTableEx : UserFoodTable
    {
        public string eaterNickName;
        public string profileUrl;
    }
}
