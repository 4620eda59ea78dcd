public enum TutoralCompleteType
{
    NONE,
    MAIN_ROOM,
    ALL,
}
