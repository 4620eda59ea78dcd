/*
 * Carries a new level and exp together with the reward, money totals and newly added field
 * objects.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class LevelUpInfo
    {
        public int level;
        public int exp;

        public Reward reward;

        public UserMoney userMoney;

        public List<UserFieldObject> addedCollectFieldObjects;
    }
}
