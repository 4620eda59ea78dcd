/*
 * Request and response for changing character parts as a set; the response returns money and the
 * part map.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
   	public class CharChangePartReq : Req_Valrinor
	{
		public int changeSetType; //게임 DLL DemoScript에 ChangePartSetType enum과 맞춘다. 
		public Dictionary<int, int> charPartChangeInfos; //key는Type_BackOfficeEquipCategory, value는 itemId

		public override string Url
		{
			get { return "myhome_game://v1/character/change/part"; }
		}
	}

   	public class CharChangePartRes : Res_Valrinor
	{
		public UserMoney money;

		public Dictionary<int, int> charPartChangeInfos;
	}
}
