// A small replacement of NGUI written for this project: an atlas is a list of sprite entries (empty when
// no atlas asset is present), with the project's root/child atlases and its gray and shine variants.
using System.Collections.Generic;
using UnityEngine;

public enum AtlasType { Normal, RootAtlas, ChildAtlas }

public class UISpriteData
{
    public string name;
    public int width;
    public int height;
}

public class UIAtlas : MonoBehaviour
{
    public List<UISpriteData> spriteList = new List<UISpriteData>();
    public AtlasType atlasType;
    public List<UIAtlas> childAtlases = new List<UIAtlas>();
    public UIAtlas replacement;
    public UIAtlas grayAtlas;
    public UIAtlas shineAtlas;

    public UISpriteData GetSprite(string name)
    {
        return spriteList.Find(s => s.name == name);
    }

    public UIAtlas FindChildAtlasBySpriteName(string spriteName)
    {
        return childAtlases.Find(a => a != null && a.GetSprite(spriteName) != null);
    }
}

public class UIFont : MonoBehaviour { }
