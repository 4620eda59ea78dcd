/*
 * Request and response for swapping equipment and selling dressroom items; the response repeats
 * both lists and adds deco info and money.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
   	public class CharChangeEquipReq : Req_Valrinor
	{
		/// <summary>
		/// Each entry pairs an old and a new long item id.
		/// </summary>
		public List<ChangingEquipmentInfo> chagedEquipments;
		public List<long> sellDressroomItemIds;

		public override string Url
		{
			get { return "myhome_game://v1/character/change/equipment"; }
		}
	}
	
   	public class CharChangeEquipRes: Res_Valrinor
	{
		public DecoInfo decoInfo;
		public UserMoney money;

		public List<ChangingEquipmentInfo> chagedEquipments;
		public List<long> sellDressroomItemIds;
	}
}
