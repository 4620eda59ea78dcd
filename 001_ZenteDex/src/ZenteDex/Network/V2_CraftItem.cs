/*
 * Request to craft a count of one crafting id at a field object; the reply returns level, exp,
 * money, stack and dressroom changes and an int-to-int gacha map.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
   	public class CraftItemReq : Req_Valrinor
	{
		public long fieldObjectId;
		public int craftingId;
		public int count;

		public override string Url
		{
		   	get{ return "myhome_game://v1/field/object/craft"; }
		}
	}

   	public class CraftItemRes : Res_Valrinor
	{
		public int craftingId;

		public int userLevel;
		public int userExp;
		public UserMoney money;

		public ModifiedInfo<int, UserStackItem> modifiedStackItems;
		public ModifiedInfo<long, UserDressroomItem> modifiedDressroomItems;

		public Dictionary<int, int> gachaRareItems;
	}
}
