/*
 * Describes one demand entry: item, count, price and fee, the registering and acting players, and
 * four long timestamps.
 */
namespace ZenteDex.Network
{
    public class Demand : DemandCommon
    {
		public enum State {
			REGISTER, COMPLETE, CANCEL
		}

		/// <summary>
		/// Holds a State name as text rather than the enum, so compare it with State.X.ToString()
		/// or parse it first.
		/// </summary>
		public string state;	//REGISTER, COMPLETE, CANCEL

		public string itemCode;
		public int itemCount;
		public long itemPrice;
		public long fee;

		public string regrPlayerId;
		public string actrPlayerId;

		public long regTime;
		public long actTime;	//CANCEL, COMPLETE시에 의미가 있음
		public long modTime;	
		public long shareTime;
    }
}
