using UnityEngine;

namespace ZenteDex.GameData
{
    /// <summary>
    /// Shows a table column read-only in the inspector; IsKey marks the key column.
    /// </summary>
    public class ReadOnlyFieldAttribute : PropertyAttribute
    {
        public string Name;
        public bool IsKey;

        public ReadOnlyFieldAttribute(string name, bool isKey)
        {
            Name = name;
            IsKey = isKey;
        }
    }
}
