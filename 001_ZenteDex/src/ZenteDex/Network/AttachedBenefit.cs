/*
 * Carries one benefit attached to a message, with its item, amount, outcome state and item result.
 */
namespace ZenteDex.Network
{
    public class AttachedBenefit
    {
        public string messageId;
        public int itemId;
        public int itemAmount;
        public State state;
        public AddingUserItemResult addingUserItemResult;
        	
		public enum State {
			success, notEnoughSace, fail,
			/// <summary>
			/// Alias of success, so both names share the value 0 and match the same state.
			/// </summary>
			complete = success
		}
    }
}
