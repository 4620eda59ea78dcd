/*
 * Generic dictionary object for the SDK namespace; both constructors pass straight to the Base
 * class.
 */
using System.Collections.Generic;

namespace Valrinor.SDK
{
    [System.Serializable]
    public class NZObject<TKey, TValue> : Base.NZObject<TKey, TValue>
    {
        public NZObject()
        {
        }

        public NZObject(Dictionary<TKey, TValue> dic) : base(dic)
        {
        }
    }
}
