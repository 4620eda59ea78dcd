namespace ZenteDex.GameData
{
    /// <summary>
    /// Names are the AnimationLists table keys (RsEnum); Max means none.
    /// </summary>
    public enum Ref_AnimationLists
    {
        stand01,
        stand02,
        idle01,
        walk01,
        hi01,
        happy01,
        sad01,
        touch_tree,
        sitchairstart01,
        craft_alchemy,
        farm_stand01,
        farm_stand03,
        farm_idle03,
        farm_selecting01,
        farm_selecting03,
        so_state01_stand01,
        so_state02_stand01,
        so_state03_stand01,
        so_state04_stand01,
        Max,
    }
}
