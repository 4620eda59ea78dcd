/*
 * Draws one dye colour swatch in a layout list. On spawn it reads the ItemSlotData attached to its
 * owner item and tints the sprite from that colour row. It then either selects the slot or clears
 * its toggle. Selecting happens on spawn when SlotSelect is set, or on click. It shows the dye
 * colour tooltip at the slot, turns the toggle on and writes the colour id into the dye window's
 * DyeSkinColorID. Whichever slot was selected last therefore decides that value.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsUILayoutDyeColorSlot : RsUILayoutDrawItem
{
    public UISprite             m_ColorSprite;
    public UIToggle             m_Toggle;

    private void SetSlotInfo(DBC_ColorListData Data, bool bSelelct)
    {
        // Colour channels are stored as 0–255 and Color takes 0–1 floats, so each is divided by
        // 255f: ColorR 255 gives 1.0, and 128 gives about 0.502.
        Color color = new Color(Data.ColorR / 255f, Data.ColorG / 255f, Data.ColorB / 255f, Data.ColorA / 255f);
        RsUtil.SetWidgetColor(m_ColorSprite, color);

        // A slot flagged as selected goes through the same path as a click. It is highlighted, and
        // its colour id is also pushed into the dye window.
        if (bSelelct)
            ColorShowTooltip();
        else
            m_Toggle.Set(false);
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            // The type must be exactly ItemSlotData; a subclass or any other draw data leaves the
            // swatch unchanged and still returns None.
            if (owner.mDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData ItemData = owner.mDrawData as ItemSlotData;
                SetSlotInfo(ItemData.ColorData, ItemData.SlotSelect);

                
            }
        }
        
        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    public void OnDrawItemClick()
    {
        ColorShowTooltip();
    }
    
    //============================================================================
    // ColorShowTooltip()
    //============================================================================
    public void ColorShowTooltip()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData ItemData = OwnerDrawData as ItemSlotData;
                // The tooltip is anchored at this slot's world position and transform.
                RsUIMode.WindowTooltipDyeColor.ShowTooltip(ItemData.ColorData, this.transform.position, transform, true);
                m_Toggle.Set(true);
                // Only the id is written to the dye window, so the most recently selected slot
                // always overrides earlier ones.
                RsUIMode.WindowDyeMain.DyeSkinColorID = ItemData.ColorData.ColorId;
            }
        }
    }

    //============================================================================
    // ItemSlotData
    //============================================================================
    //==========================================================================
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        /// <summary>
        /// Colour row shown by the slot; set once in the constructor and read-only afterwards.
        /// </summary>
        DBC_ColorListData m_ColorData;
        bool bSlotSelect = false;

        public ItemSlotData(DBC_ColorListData Data)
        {
            m_ColorData = Data;
        }

        public DBC_ColorListData ColorData
        {
            get { return m_ColorData; }
        }

        public bool SlotSelect
        {
            get { return bSlotSelect; }
            set { bSlotSelect = value; }
        }
    }

    //============================================================================
    // public delegate
    //============================================================================
    public delegate void _OnDrawItemClick(RsUILayoutItem item);
}
