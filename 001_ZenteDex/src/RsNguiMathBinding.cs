/*
 * Combines two numeric values from the data context with one arithmetic operation and passes the
 * double result to ApplyNewValue, which subclasses override. Each operand has its own path,
 * context type and context. Awake fixes both contexts, Bind fills a type-keyed property table per
 * path and subscribes OnChange to every entry, and Unbind detaches and clears both tables.
 * OnChange reads each table through GetNumericValue, applies Operation and hands the result on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EZData;
using UnityEngine;


[Serializable]
public class RsNguiMathBinding : NguiBaseBinding {

    public override IList<string> ReferencedPaths {
        get {
            List<string> temp = new List<string>();
            temp.Add(FirstPath);
            temp.Add(SecondPath);

            return temp;
        }
    }

    public override IList<NguiDataContext> ReferencedContexts {
        get {
            List<NguiDataContext> temp = new List<NguiDataContext>();
            temp.Add(EditorSelectDataContext_First);
            temp.Add(EditorSelectDataContext_Second);

            return temp;
        }
    }

    public override void Awake() {
        base.Awake();

        FixingContextData(FirstPath, EditorSelectContextType_FirstPath, ref EditorSelectDataContext_First);
        FixingContextData(SecondPath, EditorSelctContextType_SecondPath, ref EditorSelectDataContext_Second);
    }

    /**************************************************
    * Private Methods
    **************************************************/
    /** NguiBinding Event Function */
    #region NguiBinding Event Function
    protected override void Unbind() {
        base.Unbind();

        RsUtil.BeginSample("OnChange+-");
        // Handlers are removed before the tables are cleared; clearing first would leave OnChange
        // subscribed to properties this binding no longer tracks.
        foreach(var item in _firstProperties) {
            item.Value.OnChange -= OnChange;
        }
        _firstProperties.Clear();

        foreach(var item in _secondProperties) {
            item.Value.OnChange -= OnChange;
        }
        _secondProperties.Clear();
        RsUtil.EndSample();
    }

	protected override void Bind()
    {
        base.Bind();

        // Each table is keyed by Type, so it can hold more than one property per path; OnChange is
        // subscribed to every entry.
        FillNumericProperties(_firstProperties, FirstPath, EditorSelectContextType_FirstPath, EditorSelectDataContext_First);
        FillNumericProperties(_secondProperties, SecondPath, EditorSelctContextType_SecondPath, EditorSelectDataContext_Second);

        RsUtil.BeginSample("OnChange+-");
        foreach(var item in _firstProperties) {
            item.Value.OnChange += OnChange;
        }
        
        foreach(var item in _secondProperties) {
            item.Value.OnChange += OnChange;
        }
        RsUtil.EndSample();
	}

	// called by NguiDataConext. when data is changed.
	protected override void OnChange()
	{
        base.OnChange();
        if(_ignoreChanges == true)
            return;

        // Both operands must be bound; if either table is empty, nothing is computed or applied.
        if(this._firstProperties.Count == 0)
            return;

        if(this._secondProperties.Count == 0)
            return;

        // An empty path keeps the stored operand, which starts at 0.
        if(!String.IsNullOrEmpty(FirstPath)) {
            FirstValue = NguiBaseBinding.GetNumericValue(_firstProperties);
        }
        
        if(!String.IsNullOrEmpty(SecondPath)) {
            SecondValue = NguiBaseBinding.GetNumericValue(_secondProperties);
        }
        
        // Guards against re-entry: a data change raised from inside ApplyNewValue returns at the
        // check above instead of recursing.
        _ignoreChanges = true;
        switch(this.Operation) {
            case eOperation.Plus:
                ApplyNewValue(FirstValue + SecondValue);
                break;
            case eOperation.Minus:
                ApplyNewValue(FirstValue - SecondValue);
                break;
            case eOperation.Multiply:
                ApplyNewValue(FirstValue * SecondValue);
                break;
            case eOperation.Divide:
                // Division by zero is avoided by passing the first value unchanged, so 7 / 0
                // yields 7, while 7 / 2 yields 3.5 because both operands are doubles.
                if(SecondValue != 0) {
                    ApplyNewValue(FirstValue / SecondValue);
                }
                else {
                    ApplyNewValue(FirstValue);
                }
                break;
            case eOperation.Max:
                ApplyNewValue(Math.Max(FirstValue, SecondValue));
                break;
            case eOperation.Min:
                ApplyNewValue(Math.Min(FirstValue, SecondValue));
                break;
        }
        _ignoreChanges = false;
	}
    #endregion

    /// <summary>
    /// Does nothing here; subclasses override it to use the computed value.
    /// </summary>
    virtual protected void ApplyNewValue(double val) {
    }

	#region Private & Protected Members
	// member
	#endregion

	/** public Members */
	#region public Members
    // members

    public string FirstPath = string.Empty;
    [HideInInspector]
    public string EditorSelectContextType_FirstPath = String.Empty;
    [HideInInspector]
    public NguiDataContext EditorSelectDataContext_First;
    /// <summary>
    /// Properties resolved for FirstPath, keyed by their value type; filled in Bind and emptied in
    /// Unbind.
    /// </summary>
    private Dictionary<Type, Property> _firstProperties = new Dictionary<Type, Property>();

    public eOperation Operation;

    public string SecondPath = string.Empty;
    [HideInInspector]
    public string EditorSelctContextType_SecondPath = String.Empty;
    [HideInInspector]
    public NguiDataContext EditorSelectDataContext_Second;
    private Dictionary<Type, Property> _secondProperties = new Dictionary<Type, Property>();

    private double FirstValue = 0;
    private double SecondValue = 0;

    private bool _ignoreChanges = false;

	public enum eOperation
	{
		Plus,
		Minus,
		Multiply,
		Divide,
        Max,
        Min,
	}
	#endregion
}
