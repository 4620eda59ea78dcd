using System;

namespace ZenteDex.Network
{
    /// <summary>
    /// Slot holding a demand; type and state travel as strings matching the enum names.
    /// </summary>
    public class DemandSlot : DemandCommon
    {
    	public enum Type { MY, FOLLOWEE }
    	public enum State { REGISTER, WAIT, COMPLETE, TERMINATE }
    	
		public string ownerId;				//slot owner id
		public string type;					//MY, FOLLOWEE
		public string state;				//REGISTER, WAIT, COMPLETE, TERMINATE
		public long regTime;
		public long modTime;
		/// <summary>
		/// Completion time of the WAIT state.
		/// </summary>
		public long waitCompleteTime;		
    }
}
