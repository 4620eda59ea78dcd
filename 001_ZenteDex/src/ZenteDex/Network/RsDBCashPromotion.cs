/*
 * Stores login promotion state: whether it started, its start date, and a set of finished ids.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBCashPromotion : RsDBVersion, ICloneable
    {

        public object Clone()
        {
            RsDBCashPromotion clone = (RsDBCashPromotion)MemberwiseClone();
            // The clone gets its own set, so adding ids to it leaves this instance unchanged.
            clone.DoneList = new HashSet<int>();
            foreach( int id in DoneList )
            {
                clone.DoneList.Add( id );
            }
            return clone;
        }

        public bool LoginPromotionStarted = false;
        /// <summary>
        /// Defaults to the UTC time at construction.
        /// </summary>
        public DateTime LoginPromotionStartDate = DateTime.UtcNow;
        public HashSet<int> DoneList = new HashSet<int>();


    }

}
