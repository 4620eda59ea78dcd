/// <summary>
/// Follow-target kind; four members, names as spelled, values 0 to 3.
/// </summary>
public enum TFollowTargetType
{
    AVARTAR,
    NPC,
    FIELD_OBJECT,
    OBEJCT_NAME,
}
