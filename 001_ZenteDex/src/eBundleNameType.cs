/// <summary>
/// Names are the asset bundle names (RsEnum).
/// </summary>
public enum eBundleNameType
{
    None,
    UI,
    Etc,
    Field,
    Character,
    furnitures,
    FarmingObjs,
    Singleton_GameData,
    Singleton_EffectPool,
    Singleton_PrefabPool,
    Singleton_SoundMgr,
    Singleton_Collection,
    Singleton_UIAtlas,
    Singleton_NPCManager,
    Singleton_AvatarVisit,
    Singleton_Prologue,
    Singleton_TutorialManager,
}
