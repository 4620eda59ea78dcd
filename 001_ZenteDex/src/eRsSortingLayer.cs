/// <summary>
/// Names are the sorting layer names of RsSortingLayer (RsEnum).
/// </summary>
public enum eRsSortingLayer
{
    Default,
    Background,
    Field,
    Balloon,
    UI,
}
