/*
 * Reply listing the recommended hashtags as plain strings.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class GetRecommendHashTagsRes : Res_Valrinor
    {
        public List<string> hashTags;
    }
}
