namespace ZenteDex.GameData
{
    /// <summary>
    /// Values are the BuffDesc table ids, cast from the data.
    /// </summary>
    public enum Ref_BuffDesc
    {
    }
}
