/*
 * Cheat request that opens a zone by id; the reply returns deco info and field data.
 */
namespace ZenteDex.Network
{
   	public class Cheat_OpenZoneReq : Req_Valrinor
	{
		public int zoneId;

		public override string Url
		{
		   	get{ return "myhome_game://v1/cheat/zone/open"; }
		}
	}

   	public class Cheat_OpenZoneRes : Res_Valrinor
	{
		public DecoInfo decoInfo;
		public UserFieldData userFieldData;
	}
}
