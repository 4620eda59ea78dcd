namespace ZenteDex.GameContext
{
    using UnityEngine;
    using GameData;
    using static Spine.Attachment;

    /// <summary>
    /// What a character looks like: kind, ids, dye colours and part skins (CDChar, RsCharLookDefault).
    /// </summary>
    public interface ICharLook
    {
        eRsCharKind GetCharKind();
        int GetCharID();
        long GetCharUniqueKey();
        Color GetDyeingColor(eDyeingType dyeing);
        string GetSkinName(SkeletonRenderer.eParts parts);
        Type_ColorKindType GetColorKindType(eDyeingType dyeing);
        bool UseDyeingColor();
        bool UsePartsSkin();
    }
}
