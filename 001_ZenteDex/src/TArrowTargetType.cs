/// <summary>
/// What an arrow points at; seven members, implicit values 0 to 6.
/// </summary>
public enum TArrowTargetType
{
    FIELD_COORD,
    FIELD_OBJECT,
    UI_BUTTON_NAME,
    UI_ITEM,
    UI_ICON,
    UI_CRAFTING,
    UI_FARMING,
}
