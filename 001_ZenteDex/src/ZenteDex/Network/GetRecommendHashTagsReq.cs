/*
 * Request with no fields for recommended hashtags from the timeline route.
 */
namespace ZenteDex.Network
{
    public class GetRecommendHashTagsReq : Req_Valrinor
    {
        public override string Url { get { return "myhome_social://v1/timeline/getRecommendHashTags"; } }
    }
}
