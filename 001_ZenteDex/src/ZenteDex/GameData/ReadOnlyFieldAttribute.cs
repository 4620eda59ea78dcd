using System;

namespace ZenteDex.GameData
{
    /// <summary>
    /// Shows a table column read-only in the inspector; IsKey marks the key column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ReadOnlyFieldAttribute : Attribute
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
