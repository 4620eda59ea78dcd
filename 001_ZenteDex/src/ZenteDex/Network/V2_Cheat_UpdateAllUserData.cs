/*
 * Cheat request sending profile and game data along with item change sets; the reply returns the
 * full UserInfo.
 */
namespace ZenteDex.Network
{
   	public class Cheat_UpdateAllUserDataReq : Req_Valrinor
	{
		public UserProfile profile;
		public UserGameData gameData;

		public ModifiedInfo<long, UserDressroomItem> dressroomItems;
		public ModifiedInfo<int, UserStackItem> stackItemInventorys;

		public override string Url
		{
		   	get{ return "myhome_game://v1/cheat/user/all/update"; }
		}
	}

   	public class Cheat_UpdateAllUserDataRes : Res_Valrinor
	{
		public UserInfo userInfo;
	}
}
