/*
 * Request and response for finishing a farming object in a field; the reply repeats fieldId and
 * adds money and the object.
 */
namespace ZenteDex.Network
{
   	public class CompleteFarmingObjectReq : Req_Valrinor
	{
		public int fieldId;
		public long farmingObjectId;

		public override string Url
		{
		   	get{ return "myhome_game://v1/field/farming/complete"; }
		}
	}

   	public class CompleteFarmingObjectRes : Res_Valrinor
	{
		public int fieldId;
		public UserMoney money;
		public UserFieldObject userFieldObject;
	}
}
