/*
 * Asks for upload URLs for an image and its thumbnail, under the two requested keys.
 */
namespace ZenteDex.Network
{
   	public class GetImageUploadUrlReq : Req_Valrinor
	{
		public string requestedKey;
        public string requestedThumbKey;

	   	public override string Url
		{
		   	get{ return "myhome_game://v1/game/getImageUploadUrl"; }
		}
	}
}
