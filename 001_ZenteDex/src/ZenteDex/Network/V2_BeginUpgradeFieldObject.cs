/*
 * Request and response for starting a field object's upgrade toward a target item; the reply
 * carries money, the updated object and stack item changes.
 */
namespace ZenteDex.Network
{
   	public class BeginUpgradeFieldObjectReq : Req_Valrinor
	{
		public long fieldObjectId;
		public int targetItemId;

		public override string Url
		{
		   	get{ return "myhome_game://v1/field/object/upgrade/begin"; }
		}
	}

   	public class BeginUpgradeFieldObjectRes : Res_Valrinor
	{
		public UserMoney money;

		public UserFieldObject updatedFieldObject;
		public ModifiedInfo<int, UserStackItem> modifiedStackItems;
	}
}
