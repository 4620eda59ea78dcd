/*
 * Request that finishes one achievement by id; the reply carries the GivenReward.
 */
namespace ZenteDex.Network
{
   	public class FinishAchievementReq : Req_Valrinor
	{
        public int achieveId;

        public override string Url
		{
			get { return "myhome_game://v1/achievement/finish"; }
		}
	}

  	public class FinishAchievementRes : Res_Valrinor
	{
        public GivenReward givenReward;
	}
}
