namespace ZenteDex.GameData
{
    /// <summary>
    /// The CharData table ids.
    /// </summary>
    public enum Ref_CharData
    {
        GIRL01 = 100,
        BOY01 = 200,
    }
}
