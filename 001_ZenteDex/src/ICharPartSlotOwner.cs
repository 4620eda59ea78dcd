using ZenteDex.GameData;

/// <summary>
/// The window a RsUILayoutCharPartSlot asks about the part selection.
/// </summary>
public interface ICharPartSlotOwner
{
    bool IsSelectedSlot(int charPartID);
    DBC_CharPartData GetCurrentPartData(Type_CharPartType partType);
}
