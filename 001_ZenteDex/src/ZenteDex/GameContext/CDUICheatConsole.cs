/*
 * Context for a cheat console that holds eye, hair and skin color enum contexts, each created with
 * its own color kind; UpdateCharColor ends by calling RsObjectHandler.InitObjectAll for the MyChar
 * display.
 */
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	public class CDUICheatConsole : EZData.Context
	{
		public CDEnumCharEyeColor CharEyeColor = new CDEnumCharEyeColor( Type_ColorKindType.EYE );
		public CDEnumCharHairColor CharHairColor = new CDEnumCharHairColor(Type_ColorKindType.HAIR );
		public CDEnumCharSkinColor CharSkinColor = new CDEnumCharSkinColor(Type_ColorKindType.BODY);
		/// <summary>
		/// 마이룸 캐릭변경
		/// </summary>
		public void UpdateCharColor(Type_ColorKindType ColorKindType, int color)
		{
			switch (ColorKindType)
			{
				case Type_ColorKindType.BODY:
					break;
				case Type_ColorKindType.EYE:
					break;
				case Type_ColorKindType.HAIR:
					break;
			}

			RsObjectHandler.InitObjectAll(RsObjectHandler.eDisplay.MyChar);
		}
	}
}
