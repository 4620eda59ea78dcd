/*
 * Defines two enums: LogType, internal by default, and the public lifecycle events Enable through
 * Quit.
 */
using System;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.Common
{
    enum LogType
    {
        Log,
        Exception
    }
}

namespace GalraLin.Internal
{
    public enum NZLifecycleEvent
    {
        Enable,
        Disable,
        Update,
        Quit,
    }
}
