// RsUIUtils는 UI를 제어하기 위한 Util 함수를 제공합니다.

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class RsUIUtils
{
    // 뎁쓰를 정렬합니다.
    public static void ExecuteWidgetPriorityByName(UIPanel panel)
    {
        // Names are read as "priority#depthSet.rest". For example "3#2.Icon" gives priority 3, and
        // the remainder "2.Icon" then gives depthSet 2. A name without '#' keeps priority 0, and a
        // prefix that TryParse rejects also leaves 0.
        UIWidget[] widgets = panel.gameObject.GetComponentsInChildren<UIWidget>(true);
        foreach (UIWidget widget in widgets)
        {
            string[] split = widget.name.Split('#');
            string name = widget.name;
            int priority = 0;
            if (split.Length > 1)
            {
                // Removes only the first segment and its '#', so any later '#' characters stay in
                // the name used for the depth split.
                name = widget.name.Remove(0, split[0].Length + 1);
                int.TryParse(split[0], out priority);
            }

            
            string[] nameDepths = name.Split('.');
            int depthSet = 0;
            if (nameDepths != null && nameDepths.Length > 1 && string.IsNullOrEmpty(nameDepths[0]) == false)
            {
                // A non-numeric prefix, as in a name like "abc.Icon", leaves the depth set 0.
                int.TryParse(nameDepths[0], out depthSet);
            }

            widget.SetPriority(priority, depthSet);
        }

        // After all names are read, depths are recomputed for this panel only, without overlap
        // adjustment.
        ExecuteWidgetDepthInPanel(panel, false);
    }

    public static void ExecuteWidgetDepthInPanelAll(UIPanel panel, bool bUseOverlaps)
    {
        // The true argument includes inactive children, so nested panels under disabled objects
        // are processed as well.
        UIPanel[] panelInPanels = panel.gameObject.GetComponentsInChildren<UIPanel>(true);

        ExecuteWidgetDepthInPanel(panel, bUseOverlaps);

        if (panelInPanels != null)
        {
            for (int i = 0; i < panelInPanels.Length; ++i)
            {
                ExecuteWidgetDepthInPanel(panelInPanels[i], bUseOverlaps);
            }
        }
    }

    /// <summary>
    /// Collects this panel's widgets into buckets keyed by priority layer, then assigns consecutive
    /// depths layer by layer in ascending order. Within a layer, ordinary widgets come first, then
    /// TEXT_ atlas sprites, then labels. Each stage starts at lastDepth + 1, so even an empty stage
    /// leaves a gap of one.
    /// </summary>
    public static void ExecuteWidgetDepthInPanel(UIPanel panel, bool bUseOverlaps)
    {
        // 마지막 자식 panel을 제외하고 panel/panel/panel/... 형태로 UIWidget Depth 설정
        SortedDictionary<int, DepthInPanelInfo> depthInPanelInfoDic = new SortedDictionary<int, DepthInPanelInfo>();
        ExecuteWidgetDepthSetting(panel.transform, 0, ref depthInPanelInfoDic);

        int lastDepth = 0;
        IDictionaryEnumerator it = depthInPanelInfoDic.GetEnumerator();
        while (it.MoveNext())
        {
            DepthInPanelInfo depthInPanelInfo = it.Value as DepthInPanelInfo;
            // Example for a layer with two tree depths of widgets, no TEXT_ sprites and one font:
            // widgets get 1 and 2 (returns 3); the empty TEXT_ stage returns 4; labels get 6 after
            // the extra step and return 7.
            lastDepth = SettingWidgetDepth(lastDepth + 1, depthInPanelInfo.widgetDepthDic, bUseOverlaps);
            lastDepth = SettingWidgetDepth(lastDepth + 1, depthInPanelInfo.imageTextDepthDic, bUseOverlaps);
            lastDepth = SettingLabelDepth(lastDepth + 1, depthInPanelInfo.fontDics);
        }

        // Rebuilds draw calls so the new depth order takes effect for this panel.
        panel.RebuildAllDrawCalls();
    }

    public static void ExecuteWidgetDepthInPanels(List<UIPanel> panels, bool bUseOverlaps)
    {
        foreach (var panel in panels)
        {
            // Each panel is processed without overlap adjustment.
            ExecuteWidgetDepthInPanel(panel, false);
        }
    }

    /// <summary>
    /// Buckets for one priority layer. The two widget dictionaries are keyed by tree depth and then
    /// by atlas instance ID. fontDics nests the other way round, by font instance ID and then by
    /// tree depth, so labels are ordered per font rather than per tree level.
    /// </summary>
    public class DepthInPanelInfo
    {
        public SortedDictionary<int, Dictionary<int, List<UIWidget>>> widgetDepthDic = new SortedDictionary<int, Dictionary<int, List<UIWidget>>>();
        public SortedDictionary<int, Dictionary<int, List<UIWidget>>> imageTextDepthDic = new SortedDictionary<int, Dictionary<int, List<UIWidget>>>();
        public SortedDictionary<int, Dictionary<int, List<UILabel>>> fontDics = new SortedDictionary<int, Dictionary<int, List<UILabel>>>();
    }

    /// <summary>
    /// Recursive walk that skips any child carrying a UIPanel together with its whole subtree,
    /// leaving those widgets to that panel's own call. A widget at tree depth d with
    /// priorityAddValue p is filed at d + |p|, and its children start one deeper. For example, p =
    /// -2 at d = 0 files the widget at 2 and its children at 3.
    /// </summary>
    public static void ExecuteWidgetDepthSetting(Transform transform, int depth, ref SortedDictionary<int, DepthInPanelInfo> depthInPanelInfoDic)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            var child = transform.GetChild(i);
            UIPanel childPanel = child.GetComponent<UIPanel>();
            if (childPanel != null)
            {
                continue;
            }

            UIWidget uiWidget = child.GetComponent<UIWidget>();
            int priorityLayerIndex = 0;
            int priorityAddValue = 0;
            if (uiWidget != null)
            {
                priorityLayerIndex = uiWidget.priorityLayerIndex;
                priorityAddValue = uiWidget.priorityAddValue;
            }
            
            DepthInPanelInfo depthInPanelInfo = null;
            // The bucket is created even for a child without a widget, which always lands in layer
            // 0.
            if (depthInPanelInfoDic.TryGetValue(priorityLayerIndex, out depthInPanelInfo) == false)
            {
                depthInPanelInfo = new DepthInPanelInfo();
                depthInPanelInfoDic.Add(priorityLayerIndex, depthInPanelInfo);
            }

            if (uiWidget != null)
            {
                int addDepth = depth + Mathf.Abs(priorityAddValue);

                int atlasInstanceID = 0;
                UILabel labelWidget = uiWidget as UILabel;
                if (labelWidget != null)
                {
                    // Font가 뎁쓰별로 다르게 있을 수 있음.
                    if (labelWidget.bitmapFont != null)
                    {
                        atlasInstanceID = labelWidget.bitmapFont.GetInstanceID();
                    }
                    else if (labelWidget.trueTypeFont != null)
                    {
                        atlasInstanceID = labelWidget.trueTypeFont.GetInstanceID();
                    }
                    else if (labelWidget.ambigiousFont != null)
                    {
                        atlasInstanceID = labelWidget.ambigiousFont.GetInstanceID();
                    }

                    // Labels are grouped by font first, so labels that share a font and a tree
                    // depth end up in the same list.
                    if (depthInPanelInfo.fontDics.ContainsKey(atlasInstanceID) == false)
                    {
                        depthInPanelInfo.fontDics.Add(atlasInstanceID, new Dictionary<int, List<UILabel>>());
                    }

                    if (depthInPanelInfo.fontDics[atlasInstanceID].ContainsKey(addDepth) == false)
                    {
                        depthInPanelInfo.fontDics[atlasInstanceID].Add(addDepth, new List<UILabel>());
                    }

                    depthInPanelInfo.fontDics[atlasInstanceID][addDepth].Add(labelWidget);
                }
                else
                {
                    UISprite spriteWidget = uiWidget as UISprite;
                    bool bTextAtlas = false;
                    // Widgets that are not sprites, or sprites without an atlas, keep atlas ID 0
                    // and go to the ordinary bucket.
                    if (spriteWidget != null && spriteWidget.atlas != null)
                    {
                        atlasInstanceID = spriteWidget.atlas.GetInstanceID();
                        // Sprites from an atlas whose name starts with "TEXT_" are filed
                        // separately so they get depths above ordinary widgets in the same layer.
                        bTextAtlas = spriteWidget.atlas.name.StartsWith("TEXT_");
                    }

                    SortedDictionary<int, Dictionary<int, List<UIWidget>>> widgetDic = null;
                    if (bTextAtlas == false)
                    {
                        widgetDic = depthInPanelInfo.widgetDepthDic;
                    }
                    else
                    {
                        widgetDic = depthInPanelInfo.imageTextDepthDic;
                    }

                    if (widgetDic.ContainsKey(addDepth) == false)
                    {
                        widgetDic.Add(addDepth, new Dictionary<int, List<UIWidget>>());
                    }

                    if (widgetDic[addDepth].ContainsKey(atlasInstanceID) == false)
                    {
                        widgetDic[addDepth].Add(atlasInstanceID, new List<UIWidget>());
                    }

                    widgetDic[addDepth][atlasInstanceID].Add(uiWidget);
                }

                ExecuteWidgetDepthSetting(child, addDepth + 1, ref depthInPanelInfoDic);
            }
            else
            {
                // A child without a widget has p = 0, so its children simply go one level deeper.
                ExecuteWidgetDepthSetting(child, depth + Mathf.Abs(priorityAddValue) + 1, ref depthInPanelInfoDic);
            }
        }
    }

    /// <summary>
    /// Flattens the buckets in key order into one list of (inner key, widget) pairs; for the widget
    /// dictionaries built here, the inner key is the atlas instance ID. Each widget then scans
    /// backwards to the nearest earlier widget whose rectangle overlaps its own. If that widget has
    /// the same key, the current widget is raised to that widget's depth + 1. For example, two
    /// overlapping sprites from one atlas, both at depth 5, leave the later one at 6. The inner
    /// dictionaries are plain Dictionary objects, so the order among atlases within one tree depth
    /// follows their enumeration order.
    /// </summary>
    public static void ExecuteWidgetDepthByOverlaps<WidgetClass>(SortedDictionary<int, Dictionary<int, List<WidgetClass>>> widgetDic)
        where WidgetClass : UIWidget
    {
        LinkedList<KeyValuePair<int, WidgetClass>> linkList = new LinkedList<KeyValuePair<int, WidgetClass>>();

        IDictionaryEnumerator depthDicIter = widgetDic.GetEnumerator();
        while (depthDicIter.MoveNext())
        {
            Dictionary<int, List<WidgetClass>> depthDic = depthDicIter.Value as Dictionary<int, List<WidgetClass>>;
            if (depthDic != null)
            {
                IDictionaryEnumerator instanceIDDicIter = depthDic.GetEnumerator();
                while (instanceIDDicIter.MoveNext())
                {
                    int depth = (int)instanceIDDicIter.Key;
                    List<WidgetClass> widgetList = instanceIDDicIter.Value as List<WidgetClass>;
                    if (widgetList != null)
                    {
                        foreach (var widget in widgetList)
                        {
                            linkList.AddLast(new KeyValuePair<int, WidgetClass>(depth, widget));
                        }
                    }
                }
            }
        }

        var curIter = linkList.First;
        // Both rectangles are reused for every widget; CornersToRect overwrites all four fields
        // whenever it returns true.
        Rect currentRect = new Rect();
        Rect previousRect = new Rect();
        while (curIter != null)
        {
            KeyValuePair<int, WidgetClass> current = curIter.Value;
            int currentDepth = current.Key;
            WidgetClass currentUIWidget = (WidgetClass)current.Value;
            if (currentUIWidget != null)
            {
                // A widget whose corners span zero width or height is left at its assigned depth.
                if (CornersToRect(currentUIWidget.worldCorners, ref currentRect))
                {
                    var preiousIter = curIter.Previous;
                    WidgetClass lastOverlapsUIWidget = null;
                    while (preiousIter != null)
                    {
                        KeyValuePair<int, WidgetClass> previous = preiousIter.Value;
                        int previousDepth = previous.Key;
                        WidgetClass previousWidget = (WidgetClass)previous.Value;
                        if (previousWidget != null)
                        {
                            if (CornersToRect(previousWidget.worldCorners, ref previousRect))
                            {
                                // 겹치는지 체크
                                if (previousRect.Overlaps(currentRect))
                                {
                                    // An overlap with a different key still ends the scan, but
                                    // without changing the depth.
                                    if (previousDepth == currentDepth)
                                    {
                                        lastOverlapsUIWidget = previousWidget;
                                    }

                                    // 루프 탈출
                                    preiousIter = null;
                                }
                            }
                            else
                            {
                                // Widget에서 추출한 Corners가 num인 경우를 제외시키기 위함.
                                // 루프를 빠져나가도록 한다.
                                preiousIter = null;
                            }
                        }
                        
                        if (preiousIter != null)
                        {
                            preiousIter = preiousIter.Previous;
                        }
                    }

                    if (lastOverlapsUIWidget != null)
                    {
                        // Raising a depth can push it past depths given to later groups, which is
                        // why SettingWidgetDepth recomputes its return value afterwards.
                        currentUIWidget.depth = lastOverlapsUIWidget.depth + 1;
                        RsDebug.LogWarning(eRsDebug.Editor, "current = {0}, target = {1}", currentUIWidget.name, lastOverlapsUIWidget.name);
                    }
                }
            }

            curIter = curIter.Next;
        }
    }

    /// <summary>
    /// Treats corners[0] and corners[2] as diagonal points and normalises negative extents. For
    /// example, (10,5) and (4,9) give x = 4, width 6, y = 5, height 4. It returns false on zero
    /// width or height, and in that case the rect is left partly written. The array needs at least
    /// three entries.
    /// </summary>
    public static bool CornersToRect(Vector3[] corners, ref Rect rect)
    {
        rect.width = corners[2].x - corners[0].x;
        rect.height = corners[2].y - corners[0].y;
        if (rect.width == 0f)
        {
            return false;
        }
        if (rect.width > 0f)
        {
            rect.x = corners[0].x;
        }
        else
        {
            rect.x = corners[2].x;
            rect.width = Mathf.Abs(rect.width);
        }
        if (rect.height == 0f)
        {
            return false;
        }
        if (rect.height > 0f)
        {
            rect.y = corners[0].y;
        }
        else
        {
            rect.y = corners[2].y;
            rect.height = Mathf.Abs(rect.height);
        }

        return true;
    }

    /// <summary>
    /// Gives every widget under one tree-depth key the same depth, whatever its atlas, and advances
    /// by one per key. It returns the next free depth.
    /// </summary>
    public static int SettingWidgetDepth(int startDepth, SortedDictionary<int, Dictionary<int, List<UIWidget>>> widgetDic, bool bUseOverlaps = false)
    {
        int originDepth = startDepth; // Overlaps에 사용하기 위해서 캐쉬해둡니다.

        IDictionaryEnumerator depthDicIter = widgetDic.GetEnumerator();
        while (depthDicIter.MoveNext())
        {
            Dictionary<int, List<UIWidget>> depthDic = depthDicIter.Value as Dictionary<int, List<UIWidget>>;
            if (depthDic != null)
            {
                IDictionaryEnumerator instanceIDDicIter = depthDic.GetEnumerator();
                while (instanceIDDicIter.MoveNext())
                {
                    List<UIWidget> widgetList = instanceIDDicIter.Value as List<UIWidget>;
                    if (widgetList != null)
                    {
                        foreach (var widget in widgetList)
                        {
                            widget.depth = startDepth;
                        }
                    }
                }
            }
            startDepth++;
        }

        if (bUseOverlaps)
        {
            ExecuteWidgetDepthByOverlaps(widgetDic);
            // Overlap bumps can exceed the last sequential depth. For example, with origin 4 and
            // two keys the depths are 4 and 5; a bump to 6 makes the return value 7 instead of 6.
            startDepth = FindLastWidgetDepth(originDepth, widgetDic) + 1;
        }

        return startDepth;
    }

    /// <summary>
    /// Each font gets a single depth shared by all of its tree depths, with one skipped value
    /// before it. For example, a start of 5 gives font A 6 and font B 8, and the method returns 9.
    /// </summary>
    public static int SettingLabelDepth(int startDepth, SortedDictionary<int, Dictionary<int, List<UILabel>>> labelDic)
    {
        IDictionaryEnumerator depthDicIter = labelDic.GetEnumerator();
        while (depthDicIter.MoveNext())
        {
            Dictionary<int, List<UILabel>> depthDic = depthDicIter.Value as Dictionary<int, List<UILabel>>;
            if (depthDic != null)
            {
                if (depthDic.Count > 0)
                {
                    startDepth++; // Label이랑 겹쳤을 때 이상하게 그려지는걸 방지.
                }
                IDictionaryEnumerator instanceIDDicIter = depthDic.GetEnumerator();
                while (instanceIDDicIter.MoveNext())
                {
                    List<UILabel> widgetList = instanceIDDicIter.Value as List<UILabel>;
                    if (widgetList != null)
                    {
                        foreach (var widget in widgetList)
                        {
                            widget.depth = startDepth;
                        }
                    }
                }
            }
            startDepth++;
        }

        return startDepth;
    }

    /// <summary>
    /// Returns the largest depth among all widgets in the dictionary, or startDepth if that is
    /// larger, so an empty dictionary returns startDepth.
    /// </summary>
    public static int FindLastWidgetDepth<WidgetClass>(int startDepth, SortedDictionary<int, Dictionary<int, List<WidgetClass>>> widgetDic)
        where WidgetClass : UIWidget
    {
        int resultDepth = startDepth;

        IDictionaryEnumerator depthDicIter = widgetDic.GetEnumerator();
        while (depthDicIter.MoveNext())
        {
            Dictionary<int, List<WidgetClass>> depthDic = depthDicIter.Value as Dictionary<int, List<WidgetClass>>;
            if (depthDic != null)
            {
                IDictionaryEnumerator instanceIDDicIter = depthDic.GetEnumerator();
                while (instanceIDDicIter.MoveNext())
                {
                    List<WidgetClass> widgetList = instanceIDDicIter.Value as List<WidgetClass>;
                    if (widgetList != null)
                    {
                        foreach (var widget in widgetList)
                        {
                            if (resultDepth < widget.depth)
                            {
                                resultDepth = widget.depth;
                            }
                        }
                    }
                }
            }
        }

        return resultDepth;
    }

    #region eRsWindowType

    /// <summary>
    /// Each region below lazily builds name-to-value and value-to-name maps on first use. The loop
    /// pairs GetNames and GetValues by index, so it relies on both listing members in the same
    /// order. Two names sharing one value would make the second Add throw.
    /// </summary>
    static bool isInit_eRsWindowType = false;
    static Dictionary<string, eRsWindowType> eRsWindowType_StringToEnum = new Dictionary<string, eRsWindowType>();
    static Dictionary<eRsWindowType, string> eRsWindowType_EnumToString = new Dictionary<eRsWindowType, string>();

    public static void Init_eRsWindowType()
    {
        if (isInit_eRsWindowType == false)
        {
            var names = System.Enum.GetNames(typeof(eRsWindowType));
            var values = System.Enum.GetValues(typeof(eRsWindowType)) as eRsWindowType[];

            for (int i = 0; i < names.Length; ++i)
            {
                eRsWindowType_StringToEnum.Add(names[i], values[i]);
                eRsWindowType_EnumToString.Add(values[i], names[i]);
            }

            isInit_eRsWindowType = true;
        }
    }

    public static eRsWindowType eRsWindowType_GetValue(string name)
    {
        // Builds the maps on first use, so callers need no separate init call.
        Init_eRsWindowType();
        if (eRsWindowType_StringToEnum.ContainsKey(name))
        {
            return eRsWindowType_StringToEnum[name];
        }

        // An unknown name falls back to None; a null name throws in ContainsKey.
        return eRsWindowType.None;
    }
    
    public static string eRsWindowType_GetName(eRsWindowType value)
    {
        Init_eRsWindowType();
        if (eRsWindowType_EnumToString.ContainsKey(value))
        {
            return eRsWindowType_EnumToString[value];
        }

        // An undefined value falls back to the name of None.
        return eRsWindowType_EnumToString[eRsWindowType.None];
    }

    #endregion

    #region eRsWindowGroup

    static bool isInit_eRsWindowGroup = false;
    static Dictionary<string, eRsWindowGroup> eRsWindowGroup_StringToEnum = new Dictionary<string, eRsWindowGroup>();
    static Dictionary<eRsWindowGroup, string> eRsWindowGroup_EnumToString = new Dictionary<eRsWindowGroup, string>();

    public static void Init_eRsWindowGroup()
    {
        if (isInit_eRsWindowGroup == false)
        {
            var names = System.Enum.GetNames(typeof(eRsWindowGroup));
            var values = System.Enum.GetValues(typeof(eRsWindowGroup)) as eRsWindowGroup[];

            for (int i = 0; i < names.Length; ++i)
            {
                eRsWindowGroup_StringToEnum.Add(names[i], values[i]);
                eRsWindowGroup_EnumToString.Add(values[i], names[i]);
            }

            isInit_eRsWindowGroup = true;
        }
    }

    public static eRsWindowGroup eRsWindowGroup_GetValue(string name)
    {
        Init_eRsWindowGroup();
        if (eRsWindowGroup_StringToEnum.ContainsKey(name))
        {
            return eRsWindowGroup_StringToEnum[name];
        }

        return eRsWindowGroup.None;
    }
    
    public static string eRsWindowGroup_GetName(eRsWindowGroup value)
    {
        Init_eRsWindowGroup();
        if (eRsWindowGroup_EnumToString.ContainsKey(value))
        {
            return eRsWindowGroup_EnumToString[value];
        }

        return eRsWindowGroup_EnumToString[eRsWindowGroup.None];
    }

    #endregion

    #region eRsUIMode

    static bool isInit_eRsUIMode = false;
    static Dictionary<string, eRsUIMode> eRsUIMode_StringToEnum = new Dictionary<string, eRsUIMode>();
    static Dictionary<eRsUIMode, string> eRsUIMode_EnumToString = new Dictionary<eRsUIMode, string>();

    public static void Init_eRsUIMode()
    {
        if (isInit_eRsUIMode == false)
        {
            var names = System.Enum.GetNames(typeof(eRsUIMode));
            var values = System.Enum.GetValues(typeof(eRsUIMode)) as eRsUIMode[];

            for (int i = 0; i < names.Length; ++i)
            {
                eRsUIMode_StringToEnum.Add(names[i], values[i]);
                eRsUIMode_EnumToString.Add(values[i], names[i]);
            }

            isInit_eRsUIMode = true;
        }
    }

    public static eRsUIMode eRsUIMode_GetValue(string name)
    {
        Init_eRsUIMode();
        if (eRsUIMode_StringToEnum.ContainsKey(name))
        {
            return eRsUIMode_StringToEnum[name];
        }

        return eRsUIMode.None;
    }
    
    public static string eRsUIMode_GetName(eRsUIMode value)
    {
        Init_eRsUIMode();
        if (eRsUIMode_EnumToString.ContainsKey(value))
        {
            return eRsUIMode_EnumToString[value];
        }

        return eRsUIMode_EnumToString[eRsUIMode.None];
    }

    #endregion

    #region eRsUISubState

    static bool isInit_eRsUISubState = false;
    static Dictionary<string, eRsUISubState> eRsUISubState_StringToEnum = new Dictionary<string, eRsUISubState>();
    static Dictionary<eRsUISubState, string> eRsUISubState_EnumToString = new Dictionary<eRsUISubState, string>();

    public static void Init_eRsUISubState()
    {
        if (isInit_eRsUISubState == false)
        {
            var names = System.Enum.GetNames(typeof(eRsUISubState));
            var values = System.Enum.GetValues(typeof(eRsUISubState)) as eRsUISubState[];

            for (int i = 0; i < names.Length; ++i)
            {
                eRsUISubState_StringToEnum.Add(names[i], values[i]);
                eRsUISubState_EnumToString.Add(values[i], names[i]);
            }

            isInit_eRsUISubState = true;
        }
    }

    public static eRsUISubState eRsUISubState_GetValue(string name)
    {
        Init_eRsUISubState();
        if (eRsUISubState_StringToEnum.ContainsKey(name))
        {
            return eRsUISubState_StringToEnum[name];
        }

        return eRsUISubState.None;
    }    
    
    public static string eRsUISubState_GetName(eRsUISubState value)
    {
        Init_eRsUISubState();
        // Unlike the other GetName helpers, this one has no fallback, so an undefined value throws
        // KeyNotFoundException.
        return eRsUISubState_EnumToString[value];
    }

    #endregion
}
