using System;

namespace ZenteDex.GameData
{
    /// <summary>
    /// Marks a table class that RsNetFunction.SaveClassXml may export.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DBC_ClassAttribute : Attribute
    {
    }
}
