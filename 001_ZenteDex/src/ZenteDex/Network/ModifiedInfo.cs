/*
 * Generic change set: added and updated entries by key, plus only the keys of removed ones.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class ModifiedInfo<TKey, TValue>
    {
        public Dictionary<TKey, TValue> added;
        public Dictionary<TKey, TValue> updated;
        public List<TKey> removed;
    }
}
