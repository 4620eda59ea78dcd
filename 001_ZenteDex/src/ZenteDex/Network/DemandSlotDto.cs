/*
 * Extends DemandSlot with an embedded Demand object.
 */
namespace ZenteDex.Network
{
	public class DemandSlotDto : DemandSlot
	{
		public Demand demand;
    }
}
