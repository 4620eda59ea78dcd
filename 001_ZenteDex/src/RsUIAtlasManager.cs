/*
 * Lazily created, persistent singleton that maps atlas types to NGUI atlases and resolves sprites
 * in them. Get instantiates a loaded prefab or, if the load returns null, builds a bare object
 * with this component; either way the object is kept across scene loads. GetSpriteName and
 * SetSpriteInfo look up an atlas by type, descend from a root atlas into the child atlas holding
 * the sprite, and fall back when the sprite is missing. GetTextAtlas picks the Korean or English
 * text atlas by the current language.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;

public class RsUIAtlasManager : MonoBehaviour 
{
    public UIAtlas m_TextKorAtlas;
    public UIAtlas m_TextEngAtlas;

    /// <summary>
    /// Indexed by the integer value of Type_AtlasType, so the list order in the inspector must
    /// match the enum values.
    /// </summary>
    public List<UIAtlas> m_AtlasList = new List<UIAtlas>(); //DB Atlas Type에 의해 접근

    /// <summary>
    /// Set on the first Get and not reset here, so creation is attempted only once; after
    /// OnApplicationQuit clears m_instance, Get returns null.
    /// </summary>
    static bool m_Instancing;

    static RsUIAtlasManager m_instance = null;
    public static RsUIAtlasManager Get
    {
        get 
        {
            if (m_instance == null && !m_Instancing)
            {
                m_Instancing = true;

                // Start time kept only to log how long creation took.
                float current = RealTime.time;
                GameObject go = (GameObject)RsUtil.ResourcesLoad("Singleton/RsUIAtlasManager", eBundleNameType.Singleton_UIAtlas);

                // Fallback object has no atlases assigned, so its m_AtlasList is empty.
                if (go == null)
                {
                    go = new GameObject();
                    go.name = "RsUIAtlasManager";
                    go.AddComponent<RsUIAtlasManager>();

                    m_instance = go.GetComponent<RsUIAtlasManager>();
                    DontDestroyOnLoad(go);
                }
                else
                {
                    GameObject go1 = GameObject.Instantiate(go) as GameObject;
                    m_instance = go1.GetComponent<RsUIAtlasManager>();
                    DontDestroyOnLoad(go1);
                }

                RsDebug.Log("RsUIAtlasManager.Get time = {0}", RealTime.time - (current));
            }

            return m_instance; 
        }
    }

    public UIAtlas GetTextAtlas(UIAtlas atlas)
    {
        // Only the two text atlases are swapped; any other atlas is returned unchanged. Kor gives
        // the Korean atlas, and every other language gives the English one.
        if(atlas == m_TextKorAtlas || atlas == m_TextEngAtlas)
        {
            RsLanguage.eDefine curser = RsLanguage.CurrentLanguage;

            switch(curser)
            {
                case RsLanguage.eDefine.Kor:
                    return m_TextKorAtlas;
                case RsLanguage.eDefine.Eng:
                default:
                    return m_TextEngAtlas;
            }
        }
        
        return atlas;        
    }

    public UIAtlas GetAtlas(Type_AtlasType atlasType)
    {
        if (m_AtlasList.Count <= (int)atlasType )
        {
            RsDebug.LogError(eRsDebug.UI, "RsUIAtlasManaget.GetAtlas Not Found Atlas. Type_AtlasType : {0}", atlasType);
        }
        return m_AtlasList[(int)atlasType];
    }

    /// <summary>
    /// 현재 스프라이트가 RootAtlas이면 CalcatlastTextureName값으로, ChildAtlas면 thumbnailTextureName으로 찾아들어간다.
    /// </summary>
    /// <param name="atlasType"></param>
    /// <param name="spriteName"></param>
    /// <returns></returns>
    public string GetSpriteName(Type_AtlasType atlasType, string spriteName, string defaultspriteName)
    {
        UIAtlas atlas = GetAtlas(atlasType);
        if (atlas != null )
        {
            // A root atlas is replaced by the child atlas that holds the sprite; if no child holds
            // it, atlas becomes null and the default name is returned.
            if(atlas.atlasType == AtlasType.RootAtlas)
            {
                atlas = atlas.FindChildAtlasBySpriteName(spriteName);
            }

            UISpriteData sprite = null;
            if (atlas != null)
            {
                sprite = atlas.GetSprite(spriteName);
            }

            if (sprite != null)
            {
                // The requested name is returned only when the sprite exists; otherwise
                // defaultspriteName is returned.
                return spriteName;
            }
            return defaultspriteName;
        }
        return defaultspriteName;
    }

    public void SetSpriteInfo(UISprite sprite, Type_AtlasType atlasType, string spriteName)
    {
        if (sprite != null)
        {
            UIAtlas atlas = GetAtlas(atlasType);

            if(atlas != null && atlas.atlasType == AtlasType.RootAtlas)
            {
                atlas = atlas.FindChildAtlasBySpriteName(spriteName);
            }

            UISpriteData data = null;
            if (atlas != null)
            {
                data = atlas.GetSprite(spriteName);
            }

            // On a miss the sprite shows "dummy_item_icon" from ICONATLAS instead of the requested
            // icon.
            if ( data != null )
            {
                sprite.atlas = atlas;
                sprite.spriteName = spriteName;
            }
            else
            {
                sprite.spriteName = "dummy_item_icon";
                sprite.atlas = GetAtlas(Type_AtlasType.ICONATLAS);
            }
        }
    }

    /// <summary>
    /// 상점의 결제 타입 적용.(유료, 무료, 골드, 티켓.)
    /// </summary>
    /// <param name="sprite"></param>
    /// <param name="priceType"></param>
    public void SetBuyPriceSpriteInfo(UISprite sprite, Ref_PriceType priceType)
    {
        if (sprite != null)
        {
            // Only the sprite name changes, from the price type's SmallIcon; the atlas the sprite
            // already uses is kept, and an unknown price type leaves the sprite untouched.
            var data = DBC_PriceType.GetData((int)priceType);

            if (data != null)
            {
                sprite.spriteName = data.SmallIcon;
            }
        }
    }

    void OnApplicationQuit()
    {
        // Clears the static reference at quit.
        m_instance = null;
    }
}
