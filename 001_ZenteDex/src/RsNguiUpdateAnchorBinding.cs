/*
 * Re-runs anchor updates on a chosen UIRect whenever the value at Path changes. Bind looks up the
 * property as an untyped property and subscribes OnChange; Unbind removes the handler and drops
 * the reference.
 */
using UnityEngine;
using EZData;

public class RsNguiUpdateAnchorBinding : NguiBinding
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
        if (temp_context != null)
        {
            _propertie = temp_context.FindBaseProperty(Path, this);
        }

        RsUtil.BeginSample("OnChange+-");
		// Without a property nothing is subscribed, so updateAnchorTarget is never refreshed by
		// data.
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
        // The new value itself is not read; any change, whatever its value, triggers
        // UpdateAnchors.
        if (updateAnchorTarget != null)
        {
            updateAnchorTarget.UpdateAnchors();
        }
    }
	#endregion
	/** private Members */
	#region Private & Protected Members
	// member
    private EZData.Property _propertie;
	#endregion
	/** public Members */
	#region public Members
	public UIRect updateAnchorTarget = null;
	#endregion
}
