using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Spine.Attachment;
using ZenteDex.GameContext;
using ZenteDex.GameData;

/// <summary>
/// 캐릭터 칼라 테이블
/// </summary>
public class RsCharColorTable : MonoBehaviour
{
    /// <summary>
    /// 캐릭터 칼라 리스트
    /// </summary>
    public List<RsCharColorSet> ColorSetList = new List<RsCharColorSet>();
    /// <summary>
    /// 캐릭터 칼라 딕셔너리
    /// </summary>
    private Dictionary<Type_ColorKindType, RsCharColorSet> ColorSetDic = new Dictionary<Type_ColorKindType, RsCharColorSet>();

    /// <summary>
    /// 캐릭터 칼라 테이블이 수정되었는지 확인
    /// </summary>
    public bool isDirty { get; set; }

    /// <summary>
    /// 캐릭터 칼라 리스트를 딕셔너리로 전환
    /// </summary>
    public void ListToDic()
    {
        // Rebuilds the lookup from the serialized list; on duplicate ColorKind entries the first
        // one in list order wins and later ones are dropped.
        this.ColorSetDic.Clear();
        foreach (RsCharColorSet color in this.ColorSetList)
        {
            if (!this.ColorSetDic.ContainsKey(color.ColorKind))
                this.ColorSetDic.Add(color.ColorKind, color);
        }
    }
    /// <summary>
    /// 캐릭터 칼라 딕셔너리를 리스트로 전환
    /// </summary>
    public bool DicToList()
    {
        // Only copies back when GetColorSet created a set; the list order becomes the dictionary's
        // enumeration order, not the original order. Returns true so the caller knows the
        // serialized list changed.
        if (this.isDirty)
        {
            this.ColorSetList = this.ColorSetDic.Values.ToList();
            this.isDirty = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// 캐릭터 색 셋트 찾기
    /// </summary>
    public RsCharColorSet GetColorSet(Type_ColorKindType colorKind, bool bMake = false)
    {
        // Count mismatch is the only staleness check: the list was edited or deserialized after
        // Awake. An edit that keeps the count equal, or duplicates that make the counts differ
        // permanently, cause a rebuild on every call or no rebuild at all.
        if (this.ColorSetList.Count != this.ColorSetDic.Count)
            this.ListToDic();
        RsCharColorSet colorSet = null;
        // With bMake a missing kind gets an empty set added to both the dictionary and the list,
        // and DicToList then reports the change; without bMake a missing kind returns null.
        if (!this.ColorSetDic.TryGetValue(colorKind, out colorSet) && bMake)
        {
            colorSet = new RsCharColorSet();
            colorSet.ColorKind = colorKind;
            this.ColorSetDic.Add(colorKind, colorSet);
            this.ColorSetList.Add(colorSet);
            this.isDirty = true;
        }
        return colorSet;
    }
    /// <summary>
    /// 캐릭터 색 셋트 찾기
    /// </summary>
    public RsCharColorSet FindColorSetAtList(Type_ColorKindType colorKind)
    {
        // Linear search on the serialized list itself, so it sees entries even before the
        // dictionary is rebuilt; returns the first match.
        foreach (RsCharColorSet colorSet in this.ColorSetList)
        {
            if (colorSet.ColorKind == colorKind)
                return colorSet;
        }
        return null;
    }
    /// <summary>
    /// 비교 칼라문 얻기
    /// </summary>
    public bool GetCompareColor(Type_ColorKindType colorKind, int colorIndex, ref Color compareColor)
    {
        if (this.ColorSetList.Count != this.ColorSetDic.Count)
            this.ListToDic();
        RsCharColorSet colorSet = null;
        if (this.ColorSetDic.TryGetValue(colorKind, out colorSet))
        {
            // Out-of-range indices leave compareColor untouched and return false.
            if (0 <= colorIndex && colorIndex < colorSet.ColorList.Count)
            {
                compareColor = colorSet.ColorList[colorIndex].layerColors[(int)colorSet.CalculateLayerKind];
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 레이어 칼라 계산 얻기
    /// </summary>
    public void GetCalculateLayerColors(Type_ColorKindType colorKind, Color selectColor, ref Color[] resultLayerColors)
    {
        // The output array must already hold exactly six entries, one per layer, matching
        // RsCharColor.layerColors; anything else is logged and left unchanged.
        if (null == resultLayerColors || 6 != resultLayerColors.Length)
        {
            RsDebug.LogError(eRsDebug.AnimObject, this.gameObject, "RsCharColorTable::GetCalculateLayerColors Error!!! < colorKind = {0} >", colorKind);
            return;
        }
        if (this.ColorSetList.Count != this.ColorSetDic.Count)
            this.ListToDic();
        RsCharColorSet colorSet = null;
        if (this.ColorSetDic.TryGetValue(colorKind, out colorSet))
        {
            // Only RGB enter the distance; alpha is ignored when picking the nearest stored
            // colour.
            Vector3 currentColor = new Vector4(); //0 ~ 1f;
            Vector3 compareColor = new Vector4(selectColor.r, selectColor.g, selectColor.b);
            float compareDis = float.MaxValue;
            RsCharColor selectCharColor = null;
            Color compareLayerColor = new Color();
            foreach (RsCharColor charColor in colorSet.ColorList)
            {
                Color layerColor = charColor.layerColors[(int)colorSet.CalculateLayerKind];
                currentColor.x = layerColor.r;
                currentColor.y = layerColor.g;
                currentColor.z = layerColor.b;
                float currentDis = Vector3.Distance(currentColor, compareColor);
                // Strict comparison keeps the earliest entry on ties; an empty ColorList leaves
                // selectCharColor null and the output unchanged.
                if (compareDis > currentDis)
                {
                    compareDis = currentDis;
                    selectCharColor = charColor;
                    compareLayerColor = layerColor;
                }
            }
            if (null != selectCharColor)
            {
                // Per-channel ratio of the chosen colour to the matched reference layer colour,
                // applied to every layer. Example: reference r 0.5, selected r 0.6 gives 1.2, so a
                // layer r of 0.9 becomes 1.08, clamped to 1. A zero reference channel yields ratio
                // 0, which zeroes that channel in all layers.
                float r_diff = compareLayerColor.r > 0 ? selectColor.r / compareLayerColor.r : 0;
                float g_diff = compareLayerColor.g > 0 ? selectColor.g / compareLayerColor.g : 0;
                float b_diff = compareLayerColor.b > 0 ? selectColor.b / compareLayerColor.b : 0;
                float a_diff = compareLayerColor.a > 0 ? selectColor.a / compareLayerColor.a : 0;
                // Indexes selectCharColor.layerColors by the output length, so each stored entry
                // needs at least six colours.
                for (int IdxColor = 0; IdxColor < resultLayerColors.Length; ++IdxColor)
                {
                    Color charColor = selectCharColor.layerColors[IdxColor];
                    resultLayerColors[IdxColor].r = Mathf.Clamp01(charColor.r * r_diff);
                    resultLayerColors[IdxColor].g = Mathf.Clamp01(charColor.g * g_diff);
                    resultLayerColors[IdxColor].b = Mathf.Clamp01(charColor.b * b_diff);
                    resultLayerColors[IdxColor].a = Mathf.Clamp01(charColor.a * a_diff);
                }
            }
        }
    }

    /// <summary>
    /// Builds the lookup once at load; later list edits are picked up by the count check in the
    /// getters.
    /// </summary>
    void Awake()
    {
        this.ListToDic();
    }
}

/// <summary>
/// 캐릭터 칼라 셋트
/// </summary>
[Serializable]
public class RsCharColorSet
{
    /// <summary>
    /// 계산 레이어종류
    /// </summary>
    public RsFieldDepthChecker.eLayerKind CalculateLayerKind;
    /// <summary>
    /// 염색종류
    /// </summary>
    public Type_ColorKindType ColorKind = Type_ColorKindType.Max;
    /// <summary>
    /// 캐릭터 칼라 리스트
    /// </summary>
    public List<RsCharColor> ColorList = new List<RsCharColor>();
}
/// <summary>
/// 캐릭터 칼라
/// </summary>
[Serializable]
public class RsCharColor
{
    /// <summary>
    /// 칼라이름
    /// </summary>
    public string colorName = string.Empty;
    /// <summary>
    /// 6개 레이어 칼라
    /// </summary>
    public Color[] layerColors = new Color[6];
}

/// <summary>
/// 캐릭터 룩
/// </summary>
public class RsCharLookDefault : ICharLook
{
    /// <summary>
    /// 캐릭터 종류
    /// </summary>
    private eRsCharKind Char_Kind;
    /// <summary>
    /// 기본 변경 캐릭터 아이디
    /// </summary>
    private int Char_ID;
    /// <summary>
    /// Char 고유키
    /// </summary>
    private long Char_UniqueKey;
    /// <summary>
    /// 염색 칼라 딕셔너리
    /// </summary>
    private Dictionary<eDyeingType, Color> DyeingColorDic;
    /// <summary>
    /// 파트별 스킨 딕셔너리
    /// </summary>
    private Dictionary<SkeletonRenderer.eParts, string> SkinNameDic;
    /// <summary>
    /// 염색컬러종류 딕셔너리
    /// </summary>
    private Dictionary<eDyeingType, Type_ColorKindType> ColorKindTypeDic;
    /// <summary>
    /// 염색 칼라 사용여부
    /// </summary>
    private bool isDyeingColor = false;
    /// <summary>
    /// 변경 스킨 사용여부
    /// </summary>
    private bool isPartsSkin = false;

    /// <summary>
    /// constructor
    /// </summary>
    public RsCharLookDefault(eRsCharKind kind, int charid, int charuniquekey)
    {
        // The int key is widened into the long field.
        this.Char_Kind = kind;
        this.Char_ID = charid;
        this.Char_UniqueKey = charuniquekey;
    }
    /// <summary>
    /// constructor
    /// </summary>
    public RsCharLookDefault(ICharLook otherLook)
    {
        // Copies values into its own dictionaries so later changes to the source look do not show
        // through.
        this.Char_Kind = otherLook.GetCharKind();
        this.Char_ID = otherLook.GetCharID();
        this.Char_UniqueKey = otherLook.GetCharUniqueKey();
        this.DyeingColorDic = new Dictionary<eDyeingType, Color>();
        eDyeingType[] eDyeingTypes = Enum.GetValues(typeof(eDyeingType)) as eDyeingType[];
        for (int i = 0; i < eDyeingTypes.Length; ++i)
        {
            // Max is a sentinel, not a real dye slot, so it gets no entry.
            if (eDyeingTypes[i] == eDyeingType.Max)
                continue;
            this.DyeingColorDic[eDyeingTypes[i]] = otherLook.GetDyeingColor(eDyeingTypes[i]);
        }
        this.SkinNameDic = new Dictionary<SkeletonRenderer.eParts, string>();
        SkeletonRenderer.eParts[] eParts = Enum.GetValues(typeof(SkeletonRenderer.eParts)) as SkeletonRenderer.eParts[];
        for (int i = 0; i < eParts.Length; ++i)
        {
            this.SkinNameDic[eParts[i]] = otherLook.GetSkinName(eParts[i]);
        }
        this.ColorKindTypeDic = new Dictionary<eDyeingType, Type_ColorKindType>();
        for (int i = 0; i < eDyeingTypes.Length; ++i)
        {
            if (eDyeingTypes[i] == eDyeingType.Max)
                continue;
            this.ColorKindTypeDic[eDyeingTypes[i]] = otherLook.GetColorKindType(eDyeingTypes[i]);
        }
        this.isDyeingColor = otherLook.UseDyeingColor();
        this.isPartsSkin = otherLook.UsePartsSkin();
    }

    #region ICharLook implements

    /// <summary>
    /// 캐릭터 종류 얻기
    /// </summary>
    public eRsCharKind GetCharKind()
    {
        return this.Char_Kind;
    }
    /// <summary>
    /// 캐릭터 아이디 얻기
    /// </summary>
    public int GetCharID()
    {
        return this.Char_ID;
    }
    /// <summary>
    /// Char 고유키 얻기
    /// </summary>
    public long GetCharUniqueKey()
    {
        return this.Char_UniqueKey;
    }
    /// <summary>
    /// 염색 칼라 얻기
    /// </summary>
    public Color GetDyeingColor(eDyeingType dyeing)
    {
        // A look built with the first constructor has no dictionaries, so it falls back to white,
        // null skin names and Max colour kinds.
        if (null != this.DyeingColorDic && this.DyeingColorDic.ContainsKey(dyeing))
            return this.DyeingColorDic[dyeing];
        return Color.white;
    }
    /// <summary>
    /// 파트별 스킨 이름 얻기
    /// </summary>
    public string GetSkinName(SkeletonRenderer.eParts parts)
    {
        if (null != this.SkinNameDic && this.SkinNameDic.ContainsKey(parts))
            return this.SkinNameDic[parts];
        return null;
    }
    /// <summary>
    /// 캐릭터 염색 컬러종류 얻기
    /// </summary>
    public Type_ColorKindType GetColorKindType(eDyeingType dyeing)
    {
        if (null != this.ColorKindTypeDic && this.ColorKindTypeDic.ContainsKey(dyeing))
            return this.ColorKindTypeDic[dyeing];
        return Type_ColorKindType.Max;
    }
    /// <summary>
    /// 염색 칼라 사용여부
    /// </summary>
    public bool UseDyeingColor()
    {
        return this.isDyeingColor;
    }
    /// <summary>
    /// 변경 스킨 사용여부
    /// </summary>
    public bool UsePartsSkin()
    {
        return this.isPartsSkin;
    }
    #endregion

}
