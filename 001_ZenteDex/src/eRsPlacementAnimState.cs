/// <summary>
/// One per animation name field of RsPlacementAnimInfo.
/// </summary>
public enum eRsPlacementAnimState
{
    None,
    UI_Inventory,
    UI_Shop,
    Produce_Normal_Ready,
    Produce_Select_Ready,
    Produce_Start,
    Produce_Walk,
    Produce_Normal_Doing1,
    Produce_Normal_Doing2,
    Produce_Normal_Complete,
    Produce_Select_Doing1,
    Produce_Select_Doing2,
    Produce_Select_Complete,
    Produce_Select_Remove,
    Char_Farming_Start,
    Char_Farming_Select,
    Char_Farming_Complete,
    Char_Eat_Food,
    /// <summary>
    /// Undefined comes last, one above Char_Eat_Food, while None, at zero, is what an unset field
    /// of this type holds.
    /// </summary>
    Undefined,
}
