/*
 * Holds the four values of one bonus slot: an item ID, an item count, a price type and a price
 * value. Each value lives in its own Property object and has two accessors. One returns the
 * Property itself and the other reads or writes it through GetValue and SetValue, so both routes
 * see the same stored value.
 */
using EZData;
using System.Data;
using ZenteDex.GameData;

public class CDFoodEmptyBonusSlot : Context
{
    /// <summary>
    /// These fields are readonly and are created by their initializers, so each *Property accessor
    /// hands out the same Property object for the slot's lifetime; only the value inside it
    /// changes.
    /// </summary>
    private readonly Property<int> _privateItemIDProperty = new Property<int>( );
    private readonly Property<int> _privateItemCountProperty = new Property<int>( );
    private readonly Property<Ref_PriceType> _privatePriceTypeProperty = new Property<Ref_PriceType>( );
    private readonly Property<int> _privatePriceValueProperty = new Property<int>( );
    
    /// <summary>
    /// Nothing to set up here, because the field initializers have already created all four
    /// Property objects.
    /// </summary>
    public CDFoodEmptyBonusSlot( )
    {
    }
    
    public Property<int> ItemIDProperty
    {
        get
        {
            return _privateItemIDProperty;
        }
    }
    
    public int ItemID
    {
        get
        {
            return ItemIDProperty.GetValue( );
        }
        set
        {
            ItemIDProperty.SetValue(value);
        }
    }
    
    public Property<int> ItemCountProperty
    {
        get
        {
            return _privateItemCountProperty;
        }
    }
    
    public int ItemCount
    {
        get
        {
            return ItemCountProperty.GetValue( );
        }
        set
        {
            ItemCountProperty.SetValue(value);
        }
    }
	
	public Property<Ref_PriceType> PriceTypeProperty
	{
        get
        {
            return _privatePriceTypeProperty;
        }
    }
	
	public Ref_PriceType PriceType
	{
        get
        {
            return PriceTypeProperty.GetValue( );
        }
        set
        {
            PriceTypeProperty.SetValue(value);
        }
    }
	
	public Property<int> PriceValueProperty
	{
        get
        {
            return _privatePriceValueProperty;
        }
    }
	
	public int PriceValue
	{
        get
        {
            return PriceValueProperty.GetValue( );
        }
        set
        {
            PriceValueProperty.SetValue(value);
        }
    }
}
