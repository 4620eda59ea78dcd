/*
 * Request and response for finishing a field object upgrade; isPass goes out and comes back, and
 * the reply adds deco info, money and the object.
 */
namespace ZenteDex.Network
{
   	public class CompleteUpgradeFieldObjectReq : Req_Valrinor
	{
		public bool isPass;
		public long fieldObjectId;
		public int targetItemId;

		public override string Url
		{
		   	get{ return "myhome_game://v1/field/object/upgrade/complete"; }
		}
	}

   	public class CompleteUpgradeFieldObjectRes : Res_Valrinor
	{
		public DecoInfo decoInfo;
		public bool isPass;
		public UserMoney money;

		public UserFieldObject updatedFieldObject;
	}
}
