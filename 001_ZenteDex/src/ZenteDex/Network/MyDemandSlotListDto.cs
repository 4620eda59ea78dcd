/*
 * Splits demand slots into the player's own list and the followees' list.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class MyDemandSlotListDto
    {
		public List<DemandSlotDto> mySlots;
		public List<DemandSlotDto> followeeSlots;
    }
}
