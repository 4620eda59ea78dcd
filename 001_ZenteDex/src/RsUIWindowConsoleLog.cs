/*
 * Console log window that lists log strings as scroll-view slots. On show, it rebuilds the whole
 * list from RsDebug.LogDict and then registers AddLog as RsDebug's callback, so later log lines
 * are appended one at a time while the window is visible.
 */
using System.Collections.Generic;

public class RsUIWindowConsoleLog : RsUIWindow
{
    public RsUILayoutScrollView LogSlotLayout;

    public delegate void _OnAddConsoleLog();

    protected RsUILayoutGroup mainLayouGroup;
    protected List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();
    public _OnAddConsoleLog OnAddConsoleLog;

    public void AddLog(string strLog)
    {
        // Lines that arrive while the window is hidden are not added here; the next show rebuilds
        // the list from RsDebug.LogDict instead.
        if (IsShowWindow) {
            RsUILayoutLogSlot.ItemSlotData Data = new RsUILayoutLogSlot.ItemSlotData(strLog);
            ItemDatas.Add(Data);
            // Appends into mainLayouGroup, which exists only after UpdateLayoutScrollLog has begun
            // a layout.
            LogSlotLayout.AttachItem(mainLayouGroup, typeof(RsUILayoutLogSlot), Data);
            LogSlotLayout.RefreshScrollView(true);
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();             

        // The rebuild runs before the callback is set, so mainLayouGroup is assigned before AddLog
        // can append to it.
        UpdateLayoutScrollLog(RsDebug.LogDict);

        RsDebug.OnAddConsoleLog = AddLog;
    }

    public void UpdateLayoutScrollLog(Dictionary<int, string> DisplayItems, bool bShowPosSave=true)
    {
		if (LogSlotLayout != null && DisplayItems != null)
		{
			ItemDatas.Clear();

	        System.Collections.IDictionaryEnumerator enumerator = DisplayItems.GetEnumerator();

	        while (enumerator.MoveNext()) {
	            string strValue = (string)enumerator.Value;
                ItemDatas.Add(new RsUILayoutLogSlot.ItemSlotData(strValue));
	        }
	        
	        mainLayouGroup = LogSlotLayout.BeginLayoutScroll(eRsLayoutDir.Vertical);

            // Ends as the last slot added, or null when the dictionary is empty; the view is then
            // scrolled so this slot aligns at the bottom.
            RsUILayoutItem BottomItem = null;
            foreach(RsUILayoutItem.DrawData Data in ItemDatas) {
                BottomItem = LogSlotLayout.AddItem(typeof(RsUILayoutLogSlot), Data);
            }
	        LogSlotLayout.EndLayoutScroll();
	        LogSlotLayout.RefreshScrollView(true);
            
            LogSlotLayout.FocusLayoutRect(BottomItem, eRsLayoutAlign.Bottom, 0f);
		}
    }
    
}
