/*
 * Farm record that also carries a unique key and an item ID; Clone repeats RsDBFarm's cloning,
 * giving the copy its own RareItemDic so rolled drops stay separate.
 */
using System;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBCollectFarm : RsDBFarm, ICloneable
    {
        public long CollectFarm_UniqueKey;

        SafeInt m_Item_ID = new SafeInt();

        public int Item_ID
        {
            get { return m_Item_ID.Get(); }
            set { m_Item_ID.Set(value); }
        }

        public object Clone()
        {
            RsDBCollectFarm clone = (RsDBCollectFarm)base.MemberwiseClone();
            clone.RareItemDic = RsNetFunction.DeepCopyDictionary<int, int>(RareItemDic);
            return clone;
        }
    }
}
