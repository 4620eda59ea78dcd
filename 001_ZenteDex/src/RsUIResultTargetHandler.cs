/*
 * Keeps every enabled handler that has a parent UIPanel in a static list. Whenever one is enabled
 * or disabled, it re-chooses for each eRsUIResultTargetKind flag the matching handler with the
 * highest effective depth and registers it with RsUIPanelResultObjMgr. Effective depth is the
 * panel depth plus one when IsFront and minus one otherwise. At equal panel depth, a front handler
 * therefore beats a back one. OnResultObjectArrive runs the OnArrive delegates.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex;

public class RsUIResultTargetHandler : MonoBehaviour
{
    static public BetterList<RsUIResultTargetHandler> list = new BetterList<RsUIResultTargetHandler>();
    static public int HandlerCount { get { return list.size; } }

    [RsBitMask(typeof(eRsUIResultTargetKind))]
    public eRsUIResultTargetKind TargetKind;
    public bool IsFront = true;

    [HideInInspector]
    public List<EventDelegate> OnArrive = new List<EventDelegate>();

    // ----------------------- //
    private UIPanel MyPanel;

    void Awake()
    {
        // The panel is looked up once. A handler without one never joins or leaves the list.
        MyPanel = RsUtil.FindInParents<UIPanel>(this.gameObject);
    }

    private void OnEnable()
    {
        if (MyPanel == null)
            return;

        list.Add(this);
        SelectHandler();
    }

    private void OnDisable()
    {
        if (MyPanel == null)
            return;

        list.Remove(this);
        SelectHandler();
    }

    void SelectHandler()
    {
        if (RsUIPanelResultObjMgr.Get == null)
            return;

        int depth = int.MinValue;
        RsUIResultTargetHandler Temp = null;
        foreach (RsUIResultTargetHandler handler in list)
        {
            int d = handler.MyPanel.depth;
            if (handler.IsFront)
                d += 1;
            else
                d -= 1;

            // The strict comparison keeps the earlier handler on ties. For example, a front
            // handler at panel depth 5 and a back handler at depth 7 both score 6, and the first
            // one in the list wins.
            if (depth < d)
            {
                depth = d;
                Temp = handler;
            }
        }

        // All targets are cleared before reassigning, so a kind with no matching handler ends up
        // with no target.
        RsUIPanelResultObjMgr.Get.ClearTargetObject();

        eRsUIResultTargetKind[] kindList = System.Enum.GetValues(typeof(eRsUIResultTargetKind)) as eRsUIResultTargetKind[];
        for (int i = 0; i < kindList.Length; ++i)
        {
            depth = int.MinValue;
            Temp = null;
            foreach (RsUIResultTargetHandler handler in list)
            {
                // A handler matches a kind only if every bit of that kind is set in its mask. One
                // handler can therefore become the target for several kinds.
                if ((handler.TargetKind & kindList[i]) == kindList[i])
                {
                    int d = handler.MyPanel.depth;
                    if (handler.IsFront)
                        d += 1;
                    else
                        d -= 1;

                    if (depth < d)
                    {
                        depth = d;
                        Temp = handler;
                    }
                }
            }
            if (Temp != null)
            {
                RsUIPanelResultObjMgr.Get.SetTargetObject(kindList[i], Temp);
            }
        }
    }

    public void OnResultObjectArrive()
    {
        EventDelegate.Execute(OnArrive);
    }
}
