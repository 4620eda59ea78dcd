/*
 * Extends the sprite binding so that the sprite's atlas also follows a value in the data context.
 * A second path, atlasPath, with its own context type and context, is resolved as a Type_AtlasType
 * property in Bind and subscribed to OnChange; Unbind detaches it. On each change, after the base
 * handling, the atlas is looked up through RsUIAtlasManager and assigned to the sprite.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;

[System.Serializable]
public class RsNguiSpriteBinding : NguiSpriteBinding 
{
	[HideInInspector]
	public string atlasEditorSelectContextType = null;
	[HideInInspector]
	public NguiDataContext atlasEditorSelectDataContext;
	public string atlasPath;

	protected Property<Type_AtlasType> _AtlasProperty = null;


	/**************************************************
	* Public Methods
	**************************************************/
	#region Unity Event Function
	public override void Awake() 
	{ 
		base.Awake();
		FixingContextData(atlasPath, atlasEditorSelectContextType, ref atlasEditorSelectDataContext);
	}
	#endregion

	/**************************************************
	* Private Methods
	**************************************************/
	#region NguiBinding Event Function
	protected override void Unbind() 
	{ 
		base.Unbind();

        RsUtil.BeginSample("OnChange+-");
		if(_AtlasProperty != null)
		{
			_AtlasProperty.OnChange -= OnChange;
			_AtlasProperty = null;
		}
        RsUtil.EndSample();
	}

	protected override void Bind() 
	{
		base.Bind();

		NguiDataContext atlas_context = GetContextByType(atlasPath, atlasEditorSelectContextType, atlasEditorSelectDataContext);
		// A missing atlas context logs a warning and leaves _AtlasProperty null, so the atlas is
		// never changed.
		if(atlas_context == null)
		{
			RsDebug.LogWarning(eRsDebug.Binding, gameObject, "NguiSpriteBinding.UpdateBinding - atlas_context is null");
			return;
		}
		
		_AtlasProperty = atlas_context.FindProperty<Type_AtlasType>(atlasPath, this);
		if(_AtlasProperty != null)
		{
			_AtlasProperty.OnChange += OnChange;
		}
	}

	/// <summary>
	/// called by NguiDataConext. when data is changed.
	/// </summary>
	protected override void OnChange()
	{
		base.OnChange();

		// Max serves as the no-atlas value: with no property, or a value of Max, the current atlas
		// is left in place.
		Type_AtlasType eAtlasType = Type_AtlasType.Max;
		if(_AtlasProperty != null)
		{
			eAtlasType = _AtlasProperty.GetValue();
		}

		if(_UiSpriteReceiver != null)
		{
            if(eAtlasType != Type_AtlasType.Max) {
			    UIAtlas atlas = RsUIAtlasManager.Get.GetAtlas(eAtlasType);
			    if(atlas != null)
			    {
                    // A root atlas is swapped for the child atlas found by the sprite's current
                    // name before assignment.
                    if(atlas.atlasType == AtlasType.RootAtlas) {
                        atlas = atlas.FindChildAtlasBySpriteName(_UiSpriteReceiver.spriteName);
                    }

				    _UiSpriteReceiver.atlas = atlas;
			    }
            }
		}
	}
	#endregion
}
