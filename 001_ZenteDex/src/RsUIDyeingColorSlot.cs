/*
 * List item that shows one dye color as a swatch and a name, taken from a DBC_ColorListData
 * record, and hides both when empty.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIDyeingColorSlot : RsUIListViewItem
{
    public UIWidget m_ColorSlotWidget;
    public UISprite m_ColorSprite;
    public UILabel m_ColorNameLabel;
    private DBC_ColorListData dbcColorListData;
    public int ColorId = 0;

    public RsUIDyeingColorSlot()
    {

    }

    /// <summary>
    /// A null record is logged and leaves the slot unchanged. Channel values are 0–255 and are
    /// scaled to 0–1, so ColorR 255 becomes 1.0 and 128 becomes about 0.502.
    /// </summary>
    public void SetColorSlot( DBC_ColorListData dbcColorListData )
    {
        if (dbcColorListData == null)
        {
            RsDebug.Log( "RsUIDyeingColorSlot.SetColorSlot() DBC_ColorListData is Null!" );
            return;
        }
        this.dbcColorListData = dbcColorListData;

        ColorId = dbcColorListData.ColorId;
        RsUtil.SetActive( m_ColorSlotWidget, true );
        RsUtil.SetActive( m_ColorSprite, true );
        Color sliderColor = new Color( dbcColorListData.ColorR / 255.0f, dbcColorListData.ColorG / 255.0f, dbcColorListData.ColorB / 255.0f, dbcColorListData.ColorA / 255.0f );
        RsUtil.SetWidgetColor( m_ColorSprite, sliderColor );
        RsUtil.SetActive( m_ColorNameLabel, true );
        RsUtil.SetLabelText( m_ColorNameLabel, dbcColorListData.Name );
    }

    /// <summary>
    /// Hides the visible parts but keeps ColorId and the stored record.
    /// </summary>
    public void EmptySlot()
    {
        RsUtil.SetActive( m_ColorSlotWidget, false );
        RsUtil.SetActive( m_ColorSprite, false );
        RsUtil.SetActive( m_ColorNameLabel, false );
    }
}
