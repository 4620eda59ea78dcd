using System;

namespace ZenteDex.GameData
{
    /// <summary>
    /// Describes a table column; RsNetFunction writes Desc into the exported xml.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DBC_FieldAttribute : Attribute
    {
        public string Desc;

        public DBC_FieldAttribute(string desc)
        {
            Desc = desc;
        }
    }
}
