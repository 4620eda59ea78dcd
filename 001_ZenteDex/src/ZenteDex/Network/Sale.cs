/*
 * One market sale: seller and buyer, item, item price, price and fee, two timestamps and three
 * free-form extra strings.
 */
namespace ZenteDex.Network
{
	public class Sale
	{
	   	public enum State { NORMAL, SOLD, END, CANCELED }
	   		
	    public string saleId;
	    public string sellerId;	
	    /// <summary>
	    /// Typed as the State enum, unlike Demand.state, which is a string.
	    /// </summary>
	    public State state;
	    public string itemCode;
	    public long itemPrice;
	    public int itemCount;	
	    public long price;	
	    public long fee;
	    public string buyerId;
	    public long regTime;
	    public long modTime;
	    public long itemId;
	    public string extInfo1;
	    public string extInfo2;
	    public string extInfo3;
	}
}
