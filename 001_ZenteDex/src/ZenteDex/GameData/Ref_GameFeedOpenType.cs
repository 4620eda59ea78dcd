namespace ZenteDex.GameData
{
    /// <summary>
    /// Article openLevel: RsUIWindowTimelineWrite writes 2 for friends only.
    /// </summary>
    public enum Ref_GameFeedOpenType
    {
        FRIEND = 2,
    }
}
