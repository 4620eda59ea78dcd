/*
 * Bundles a granted Reward with its item result and an updated zone.
 */
namespace ZenteDex.Network
{
    public class GivenReward
    {
        public Reward reward;
        public AddingUserItemResult addingUserItemResult;
        public UserZoneEx userZoneEx;
    }
}
