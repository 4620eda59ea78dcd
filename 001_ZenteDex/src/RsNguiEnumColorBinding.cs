/*
 * Colors a label or sprite according to the string form of a data value, using the RsEnumColor
 * entry whose EnumName matches. Awake copies the serialized EnumColorDatas list into a private
 * dictionary keyed by name, and OnChange looks up the bound property's current value there.
 * ListToDic and DicToList convert between the two forms. Bind subscribes OnChange to the property
 * found at Path, and Unbind removes it.
 */
using UnityEngine;
using EZData;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One color set for one value name; TintColor, TopColor, BottomColor and EffectColor all default
/// to opaque white.
/// </summary>
[Serializable]
public class RsEnumColor
{
    public string EnumName = string.Empty;
    public Color TintColor = new Color(1,1,1,1);
    public Color TopColor = new Color(1, 1, 1, 1);
    public Color BottomColor = new Color(1, 1, 1, 1);
    public Color EffectColor = new Color(1, 1, 1, 1);
    public bool isValid = true;
}

public class RsNguiEnumColorBinding : NguiBinding {

    /// <summary>
    /// Rebuilds dic from EnumColorDatas, skipping null entries and keeping the first entry for each
    /// name. It returns true when a later entry repeated a name; for example, two entries with the
    /// same name give one key and true.
    /// </summary>
    public bool ListToDic(Dictionary<string, RsEnumColor> dic)
    {
        dic.Clear();
        bool bOverlab = false;
        foreach (RsEnumColor _Data in EnumColorDatas)
        {
            if (_Data == null)
                continue;
            if (dic.ContainsKey(_Data.EnumName) == false)
            {
                dic.Add(_Data.EnumName, _Data);
            }
            else
            {
                bOverlab = true;
            }
        }

        return bOverlab;
    }

    public void DicToList(Dictionary<string, RsEnumColor> dic)
    {
        // Replaces the list with the dictionary's values, so duplicates that ListToDic left out
        // are dropped.
        EnumColorDatas = dic.Values.ToList();
    }

	/**************************************************
	* Public Methods
	**************************************************/
	/** Unity Event Function */
	#region Unity Event Function
	public override void Awake()
	{
		base.Awake();
        _UiSpriteReceiver = base.GetComponent<UIBasicSprite>();
        _UiLabelReceiver = GetComponent<UILabel>(); ;
        // Builds the lookup once; later edits to EnumColorDatas are not seen until ListToDic is
        // called again.
        ListToDic(EnumColorDataDic);
	}
	#endregion
	/**************************************************
	* Private Methods
	**************************************************/
	/** NguiBinding Event Function */
	#region NguiBinding Event Function
	protected override void Unbind()
	{
		base.Unbind();
        RsUtil.BeginSample("OnChange+-");
		if(propEnum != null)
			propEnum.OnChange -= OnChange;
        RsUtil.EndSample();
        propEnum = null;
	}
	protected override void Bind()
	{
        base.Bind();

        NguiDataContext temp_context = GetContextByType(this.Path ,this.EditorSelectContextType, this.EditorSelectDataContext);
        // Without a context nothing is subscribed and propEnum stays null, so OnChange returns
        // early.
        if(temp_context == null)
        {
            return;
        }
        propEnum = temp_context.FindBaseProperty(Path, this);

        RsUtil.BeginSample("OnChange+-");
        if(propEnum != null)
            propEnum.OnChange += OnChange;
        RsUtil.EndSample();
	}
	/// <summary>
	/// called by NguiDataConext. when data is changed.
	/// </summary>
	protected override void OnChange()
	{
		base.OnChange();
	
        if(_ignoreChanges == true)
            return;
		
        if(propEnum == null)
			return;

		if(String.IsNullOrEmpty(Path))
			return;
	
		// Set while colors are applied, so that a change raised during this work is ignored rather
		// than handled again.
		_ignoreChanges = true;

        RsEnumColor OutValue = null;
        // A value string with no matching entry leaves all colors unchanged.
        if(EnumColorDataDic.TryGetValue(propEnum.GetValueToString(), out OutValue)) {
            if(_UiLabelReceiver != null)
            {
                _UiLabelReceiver.color = OutValue.TintColor;
                // Effect and gradient colors are only written when the label already uses them.
                if(_UiLabelReceiver.effectStyle != UILabel.Effect.None)
                {
                    _UiLabelReceiver.effectColor = OutValue.EffectColor;
                }
                if(_UiLabelReceiver.applyGradient)
                {
                    _UiLabelReceiver.gradientBottom = OutValue.BottomColor;
                    _UiLabelReceiver.gradientTop = OutValue.TopColor;
                }
            }

            if(_UiSpriteReceiver != null)
            {
                _UiSpriteReceiver.color = OutValue.TintColor;
                _UiSpriteReceiver.SetCustomColor(OutValue.TopColor, OutValue.BottomColor);
            }
        }
		_ignoreChanges = false;
	}
	#endregion
	/** private Members */
	#region Private & Protected Members
	// member	
    private EZData.Property propEnum = null;
    private bool _ignoreChanges = false;

    private UIBasicSprite _UiSpriteReceiver = null;
    private UILabel _UiLabelReceiver = null;
	#endregion
	/** public Members */
	#region public Members
    [HideInInspector]
    public List<RsEnumColor> EnumColorDatas = new List<RsEnumColor>();
    private Dictionary<string, RsEnumColor> EnumColorDataDic = new Dictionary<string, RsEnumColor>();
	#endregion
}
