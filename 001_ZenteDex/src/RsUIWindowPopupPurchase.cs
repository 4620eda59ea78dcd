/*
 * Shows a purchase prompt: SetPurchaseInfo writes the title, contents and value into the
 * CDPopupPurchase context bound on show, and keeps the callback that OK invokes.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDPopupPurchase))]
public class RsUIWindowPopupPurchase : RsUIWindow
{
    _OnButtonOk OnButtonOk;

    public delegate void _OnButtonOk();
    
    protected override void OnShowAfter()
    {
        base.OnShowAfter();
        
        SetContext(CDPopupPurchase.Get);
    }

    public void SetPurchaseInfo(string Title, string Contents, int Value, _OnButtonOk okfunc)
    {
        CDPopupPurchase.Get.Title = Title;
        CDPopupPurchase.Get.Contents = Contents;
        CDPopupPurchase.Get.Value = Value;

        OnButtonOk = okfunc;
    }

    public void OnClickOK()
    {
        // Runs the callback stored by the last SetPurchaseInfo.
        OnButtonOk.Invoke();
    }
}
