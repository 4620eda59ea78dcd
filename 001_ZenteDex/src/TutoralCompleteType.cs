/// <summary>
/// Tutorial progress as the int UserGameData.completedAllTutorial holds it (CDTutorial reads 0, 1, 2).
/// </summary>
public static class TutoralCompleteType
{
    public const int NONE = 0;
    public const int MAIN_ROOM = 1;
    public const int ALL = 2;
}
