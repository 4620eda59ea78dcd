/*
 * Holds the player's last minigame record: world, minigame ID and start key from a
 * Network.RsDBLastGame record, plus a local start time and the minigame's energy cost. SetByDB
 * copies the record in and then derives EnergyCost from the minigame table.
 */
using System;
using System.Collections.Generic;

namespace ZenteDex.GameContext
{
    public class CDLastGame : EZData.Context
    {
        #region Property
        public int World_ID
        {
            get { return m_World_ID.Get(); }
            set { m_World_ID.Set(value); }
        }
        public long MinigameStartUniqueKey
        {
            get { return m_MinigameStartUniqueKey.Get(); }
            set { m_MinigameStartUniqueKey.Set(value); }
        }
        public int Minigame_ID
        {
            get { return m_Minigame_ID.Get(); }
            set { m_Minigame_ID.Set(value); }
        }

        readonly PropertySafeInt _privateEnergyCostProperty = new PropertySafeInt();
        public PropertySafeInt EnergyCostProperty { get { return _privateEnergyCostProperty; } }
        public int EnergyCost
        {
            get { return EnergyCostProperty.GetValue(); }
            set { EnergyCostProperty.SetValue(value); }
        }
        #endregion

        #region MemberVariable
        SafeInt m_World_ID                  = new SafeInt();
        SafeInt64 m_MinigameStartUniqueKey  = new SafeInt64();
        SafeInt m_Minigame_ID               = new SafeInt();
        /// <summary>
        /// Initialised to the current UTC time when the object is constructed.
        /// </summary>
        public DateTime MinigameStartTime   = DateTime.UtcNow;
        #endregion

        #region Function
        public CDLastGame() { }
        public void SetByDB(Network.RsDBLastGame dbLastGame)
        {
            Network.RsNetFunction.CopyTo(this, dbLastGame);

            // Runs after CopyTo, so it reads the copied Minigame_ID. An ID of 0 or less, or one
            // with no table row, gives an EnergyCost of 0. Otherwise the row's EnergyCost is used;
            // for example, ID 5 with a cost of 10 gives 10.
            if (Minigame_ID > 0)
            {
                GameData.DBC_MinigameData dbcMiniGame = GameData.DBC_MinigameData.GetData(Minigame_ID);
                if (null != dbcMiniGame)
                {
                    EnergyCost = dbcMiniGame.EnergyCost;
                }
                else
                {
                    EnergyCost = 0;
                }
            }
            else
            {
                EnergyCost = 0;
            }
        }
        #endregion
    }
}
