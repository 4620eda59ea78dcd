/*
 * Request and response for one character color change; the response carries the same colorKind and
 * color fields.
 */
namespace ZenteDex.Network
{
   	public class CharChangeColorReq : Req_Valrinor
	{
		public int colorKind; //GameData.Const_TableLoader.EQUIP_CATEGORY_NAME_EYECOLOR.. etc
		public int color; 

		public override string Url
		{
			get { return "myhome_game://v1/character/change/color"; }
		}
	}
	
   	public class CharChangeColorRes : Res_Valrinor
	{
		public int colorKind; //GameData.Const_TableLoader.EQUIP_CATEGORY_NAME_EYECOLOR.. etc
		public int color;
	}
}
