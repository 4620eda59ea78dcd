/// <summary>
/// RsDebug.FlagsAndLevels logs a level only when it is above the current one.
/// </summary>
public enum eRsDebug_Level
{
    Level_Info,
    Level_Error,
}
