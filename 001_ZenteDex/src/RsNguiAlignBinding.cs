/*
 * Realigns an RsUIChildWidgetAlign when this component is enabled and a bool in the data context
 * is true. Bind resolves Path as an untyped property for change notification and as a bool
 * property whose value gates the realign; Unbind removes the handler. Data changes trigger nothing
 * beyond the base handling, so the bool is only consulted in OnEnable.
 */
using UnityEngine;
using System.Collections;
using EZData;
using System.Collections.Generic;
public class RsNguiAlignBinding : NguiBinding
{
	/**************************************************
	* Public Methods
	**************************************************/
	/** Unity Event Function */
	#region Unity Event Function
	public override void Awake()
	{
		base.Awake();
	}
	#endregion

	/// <summary>
	/// if actived realign.
	/// </summary>
	public override void OnEnable()
	{
		base.OnEnable();

		if (this.Align != null && this.Align.gameObject.activeSelf)
		{
            // A null _CheckProperty, as when no bool was found at Path during Bind, means no
            // realign happens.
            if(_CheckProperty != null && _CheckProperty.GetValue())
            {
                StartCoroutine(ReAlign());
            }
		}
	}

	/**************************************************
	* Private Methods
	**************************************************/
	/** NguiBinding Event Function */
	#region NguiBinding Event Function
	protected override void Unbind()
	{
		base.Unbind();

		if(_propertie != null)
		{
			_propertie.OnChange -= OnChange;
            _propertie = null;
		}
	}
	protected override void Bind()
	{
		base.Bind();

        NguiDataContext temp_context = GetContextByType(this.Path, this.EditorSelectContextType, this.EditorSelectDataContext);
        if(temp_context != null) {
            _propertie = temp_context.FindBaseProperty(Path, this);
            _CheckProperty = temp_context.FindProperty<bool>(Path, this);
        }

        RsUtil.BeginSample("OnChange+-");
		if(_propertie != null)
			_propertie.OnChange += OnChange;
        RsUtil.EndSample();
	}
	/// <summary>
	/// called by NguiDataConext. when data is changed.
	/// </summary>
	protected override void OnChange()
	{
		base.OnChange();
	}

	private IEnumerator ReAlign()
	{
        // Waits one frame, then checks Align again because it may have been removed or deactivated
        // in the meantime.
        yield return null;
		if (this.Align != null && this.Align.gameObject.activeSelf)
			this.Align.ReAlign();
	}
	#endregion
	/** private Members */
	#region Private & Protected Members
	// member
    private EZData.Property _propertie;
    private EZData.Property<bool> _CheckProperty;
	#endregion
	/** public Members */
	#region public Members
	public RsUIChildWidgetAlign Align = null;
	#endregion
}
