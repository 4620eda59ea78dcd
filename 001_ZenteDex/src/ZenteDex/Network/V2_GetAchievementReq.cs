/*
 * Request with no fields that fetches achievements; the reply holds a UserAchievementInfo.
 */
namespace ZenteDex.Network
{
   	public class GetAchievementReq : Req_Valrinor
	{
		public override string Url
		{
		   	get{ return "myhome_game://v1/achievement/get"; }
		}
	}

  	public class GetAchievementRes: Res_Valrinor
	{
		public UserAchievementInfo userAchievementInfo;
	}
}
