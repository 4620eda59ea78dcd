/*
 * Shows one text value in a layout item, using two labels that both get the same text. Which label
 * is active follows the profile's ShowBirthday flag. Spawn sets this once, and Update re-checks it
 * every frame. A tap centers the item in its scroll view.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex;
using ZenteDex.Network;

public class RsUILayoutTextSlot : RsUILayoutDrawItem
{
    public class TextData : RsUILayoutItem.DrawData
    {
        public string Text;

        public TextData(string Text = "")
        {
            this.Text = Text;
        }
    }

    public UILabel m_TextLabel;

    public UILabel m_TextLabel_Disable;

    /// <summary>
    /// Last ShowBirthday value applied by Update. Spawn doesn't set it, so the first differing
    /// frame reapplies visibility.
    /// </summary>
    public bool CurrentState;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);
        if(owner.mDrawData != null)
        {
            TextData textData = owner.mDrawData as TextData;

            if (textData != null)
            {
                // Exactly one of the two labels is active: m_TextLabel when ShowBirthday is true,
                // m_TextLabel_Disable otherwise.
                RsUtil.SetActive(m_TextLabel, RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);
                RsUtil.SetActive(m_TextLabel_Disable, !RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);
                
                RsUtil.SetLabelText(m_TextLabel, textData.Text);
                RsUtil.SetLabelText(m_TextLabel_Disable, textData.Text);
            }
        }
        EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }

    /// <summary>
    /// Polls the profile flag each frame and toggles the labels only when it differs from
    /// CurrentState. Later changes to the setting update slots that are already spawned.
    /// </summary>
    private void Update()
    {
        if(CurrentState != RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday)
        {
            RsUtil.SetActive(m_TextLabel, RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);
            RsUtil.SetActive(m_TextLabel_Disable, !RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday);

            CurrentState = RsGlobalUserMgr.Get.MyData.Profile.ShowBirthday;
        }
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    public void OnDrawItemClick()
    {
        // A tapped value is brought to the middle of its picker, where the edit window reads it.
        RsUILayoutScrollView picker = mLayoutSystem as RsUILayoutScrollView;
        if (picker != null && OwnerItem != null)
        {
            // Nothing happens when the layout isn't a scroll view or the slot has no owner item.
            picker.FocusLayoutRect(OwnerItem, eRsLayoutAlign.Center);
        }
    }
}
