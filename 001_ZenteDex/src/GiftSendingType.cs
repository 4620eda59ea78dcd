/// <summary>
/// Gift sending outcomes numbered from 1, so OVER_COUNT_STACK is 2 and no member is 0.
/// </summary>
public enum GiftSendingType
{
    TARGET_NOT_FOUND = 1,
    OVER_COUNT_STACK,
}
