/*
 * Shows or hides a target GameObject from a bool value in the data context. Bind resolves Path
 * twice: once as an untyped property whose OnChange event drives updates, and once as a bool
 * property whose value is read. Unbind detaches the handler so the old property stops calling
 * back. On each change the bool, flipped when Invert is set, goes to RsUtil.SetActive for Object.
 */
using UnityEngine;
using EZData;
using System;
public class RsNguiActiveBinding : NguiBinding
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
	
		// If no bool property was found at Bind, changes leave Object as it is.
		if(_CheckProperty != null)
		{
            // Example: a value of true with Invert set gives isActive false, so Object is hidden.
            bool isActive = Invert ? !_CheckProperty.GetValue() : _CheckProperty.GetValue();
			RsUtil.SetActive(Object, isActive);
		}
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
	public GameObject Object = null;
	public bool Invert = false;
	#endregion
}
