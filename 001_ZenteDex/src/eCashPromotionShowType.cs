/// <summary>
/// CashPromotion ShowType values.
/// </summary>
public enum eCashPromotionShowType
{
    Login = 1,
    LvUp = 2,
}
