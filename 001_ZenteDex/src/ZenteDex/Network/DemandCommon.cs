/*
 * Base for Demand and DemandSlot, giving both the same string demandId.
 */
namespace ZenteDex.Network
{
    public class DemandCommon
    {
		public string demandId;
	}
}
