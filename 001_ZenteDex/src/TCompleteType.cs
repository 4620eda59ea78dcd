/// <summary>
/// What finishes a tutorial step.
/// </summary>
public enum TCompleteType
{
    None,
    /// <summary>
    /// NONE is an alias of None with the same value 0, so both compare equal. BUTTON_CLICK follows
    /// as 1.
    /// </summary>
    NONE = None,
    BUTTON_CLICK,
    LONG_TOUCH,
    TOUCH_OBJECT,
    TOUCH_FIELD_COORD,
    MOVE_CHAR,
    MOVE_OBJECT,
    CHAR_SEAT,
    DROP_ITEM,
    DROP_CLOTH,
    PLANT_CROPS,
    HARVEST,
    HARVEST_NOW,
    BUY_FARM,
    BUY_ITEM,
    SELL_ITEM,
    UI_OPEN,
    UI_CLOSE,
    CRAFTING_SLIDER_AMOUNT,
    INVEN_SELL_SLIDER_AMOUNT,
}
