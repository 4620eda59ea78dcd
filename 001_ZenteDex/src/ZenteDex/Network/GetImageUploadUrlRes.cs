/*
 * Returns two upload URLs, one for the image and one for its thumbnail.
 */
namespace ZenteDex.Network
{
   	public class GetImageUploadUrlRes : Res_Valrinor
	{
		public string uploadUrl;
		public string uploadThumbUrl;
	}
}
