/*
 * List item that shows one line of console text in a label, or clears it.
 */
using UnityEngine;

public class RsUIConsoleSlot : RsUIListViewItem
{
    public UILabel m_ConsoleLabel;

    public void SetConsoleSlot( string text )
    {
        RsUtil.SetLabelText( m_ConsoleLabel, text );
    }

    public void EmptySlot()
    {
        RsUtil.SetLabelText( m_ConsoleLabel, string.Empty );
    }
}
