/*
 * Declares Unity PropertyAttribute types that only hold settings and have no behaviour beyond
 * their constructors. RsDisplayAttribute is the large one: every constructor records a property
 * name and a value kind, then a value or type to test against. Each family of constructors comes
 * in three forms: a plain one, one adding an enum-to-string group, and one adding a game-data ID
 * popup group. Argument checks only log a warning, and the enum constructors fall back to
 * UnDefined. RsEnumStringAttribute and RsGameDataIDAttribute carry those two groups of settings on
 * their own.
 */
using System;
using UnityEngine;

/// <summary>
/// Stores only the Type given to its single constructor, so propType is never null unless null is
/// passed.
/// </summary>
public class RsBitMaskAttribute : PropertyAttribute
{
	public Type propType;

	public RsBitMaskAttribute(Type aType)
	{
		propType = aType;
	}
}

/// <summary>
/// AllowMultiple lets one field or property carry several RsDisplayAttribute instances, each with
/// its own check.
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
public class RsDisplayAttribute : PropertyAttribute
{
	/// <summary>
	/// Comparison used with the check value; the Bool and String constructors accept only Equal and
	/// NotEqual, while Int and Float take all six.
	/// </summary>
	public enum eOperatorKind
	{
		Equal,
		NotEqual,
		Less,
		LessEqual,
		Greater,
		GreaterEqual
	}

	/// <summary>
	/// Picked by the constructor overload for Bool, Int, Float, String and Component, but passed in
	/// by the caller for the three enum kinds; UnDefined is the fallback for an invalid enum kind.
	/// </summary>
	public enum eValueKind
	{
		Bool,
		Int,
		Float,
		String,
		ObjectRef,
		Component,
		Enum,
		EnumOr,
		EnumAnd,
		UnDefined
	}

	/// <summary>
	/// Set by every constructor; which of the Check fields below are meaningful depends on
	/// CheckValueKind.
	/// </summary>
	public string CheckPropertyName;
	public eValueKind CheckValueKind;
	public eOperatorKind CheckOperatorKind;
	/// <summary>
	/// Reused by several kinds: the compared value for Bool checks, hasComponent for Component
	/// checks, and isDraw for the enum kinds.
	/// </summary>
	public bool CheckBoolValue = false;
	public int CheckIntValue = 0;
	public float CheckFloatValue = 0.0f;
	public string CheckStringValue = string.Empty;
	/// <summary>
	/// Set only by the Component constructors (component type) and the enum constructors (enum
	/// type); null for every other kind.
	/// </summary>
	public System.Type CheckSystemType;
	/// <summary>
	/// Set only by the enum constructors, so it stays null for Bool, Int, Float, String and
	/// Component checks.
	/// </summary>
	public int[] CheckEnumValues;

	/// <summary>
	/// Popup group, written only by the overloads that take an eRsEditorPopup; the others keep
	/// None, true and false.
	/// </summary>
	public eRsEditorPopup MyGameDataIDPopupKind = eRsEditorPopup.None;
	public bool MyAllowInvalidValue = true;
	public bool MyGameDataIDDrawReloadButton = false;
	/// <summary>
	/// Enum-to-string group, written only by the overloads that take enumToStringType; the others
	/// leave these at null, 0 and null.
	/// </summary>
	public System.Type MyEnumToStringType = null;
	public int MyEnumToStringDefaultValue = 0;
	public int[] MyEnumToStringIgnores = null;

	/// <summary>
	/// A Bool check accepts only Equal or NotEqual; any other operator is still stored unchanged
	/// and only a warning is logged, so the attribute is created either way.
	/// </summary>
	public RsDisplayAttribute(string propName, bool boolValue, eOperatorKind operatorKind)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Bool;
		CheckOperatorKind = operatorKind;
		CheckBoolValue = boolValue;
		if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
		{
			Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
		}
	}

	/// <summary>
	/// When the call lists no values after defaultValue, the params array arrives empty rather than
	/// null, so MyEnumToStringIgnores becomes a zero-length array.
	/// </summary>
	public RsDisplayAttribute(string propName, bool boolValue, eOperatorKind operatorKind, System.Type enumToStringType, bool allowInvalidValue, int defaultValue, params int[] ignores)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Bool;
		CheckOperatorKind = operatorKind;
		CheckBoolValue = boolValue;
		MyEnumToStringType = enumToStringType;
		MyEnumToStringDefaultValue = defaultValue;
		MyEnumToStringIgnores = ignores;
		MyAllowInvalidValue = allowInvalidValue;
		if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
		{
			Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
		}
	}

	public RsDisplayAttribute(string propName, bool boolValue, eOperatorKind operatorKind, eRsEditorPopup myPopupKind, bool allowInvlidValue, bool drawReloadButton)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Bool;
		CheckOperatorKind = operatorKind;
		CheckBoolValue = boolValue;
		MyGameDataIDPopupKind = myPopupKind;
		MyAllowInvalidValue = allowInvlidValue;
		MyGameDataIDDrawReloadButton = drawReloadButton;
		if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
		{
			Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
		}
	}

	/// <summary>
	/// Int checks accept every operator, so nothing is logged; for example, intValue 3 with
	/// GreaterEqual stores CheckIntValue 3 and GreaterEqual.
	/// </summary>
	public RsDisplayAttribute(string propName, int intValue, eOperatorKind operatorKind)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Int;
		CheckOperatorKind = operatorKind;
		CheckIntValue = intValue;
	}

	public RsDisplayAttribute(string propName, int intValue, eOperatorKind operatorKind, System.Type enumToStringType, bool allowInvalidValue, int defaultValue, params int[] ignores)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Int;
		CheckOperatorKind = operatorKind;
		CheckIntValue = intValue;
		MyEnumToStringType = enumToStringType;
		MyEnumToStringDefaultValue = defaultValue;
		MyEnumToStringIgnores = ignores;
		MyAllowInvalidValue = allowInvalidValue;
	}

	public RsDisplayAttribute(string propName, int intValue, eOperatorKind operatorKind, eRsEditorPopup myPopupKind, bool allowInvlidValue, bool drawReloadButton)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Int;
		CheckOperatorKind = operatorKind;
		CheckIntValue = intValue;
		MyGameDataIDPopupKind = myPopupKind;
		MyAllowInvalidValue = allowInvlidValue;
		MyGameDataIDDrawReloadButton = drawReloadButton;
	}

	/// <summary>
	/// Float checks likewise accept all six operators and log nothing.
	/// </summary>
	public RsDisplayAttribute(string propName, float floatValue, eOperatorKind operatorKind)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Float;
		CheckOperatorKind = operatorKind;
		CheckFloatValue = floatValue;
	}

	public RsDisplayAttribute(string propName, float floatValue, eOperatorKind operatorKind, System.Type enumToStringType, bool allowInvalidValue, int defaultValue, params int[] ignores)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Float;
		CheckOperatorKind = operatorKind;
		CheckFloatValue = floatValue;
		MyEnumToStringType = enumToStringType;
		MyEnumToStringDefaultValue = defaultValue;
		MyEnumToStringIgnores = ignores;
		MyAllowInvalidValue = allowInvalidValue;
	}

	public RsDisplayAttribute(string propName, float floatValue, eOperatorKind operatorKind, eRsEditorPopup myPopupKind, bool allowInvlidValue, bool drawReloadButton)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Float;
		CheckOperatorKind = operatorKind;
		CheckFloatValue = floatValue;
		MyGameDataIDPopupKind = myPopupKind;
		MyAllowInvalidValue = allowInvlidValue;
		MyGameDataIDDrawReloadButton = drawReloadButton;
	}

	/// <summary>
	/// String checks follow the Bool rule: only Equal and NotEqual are expected, and any other
	/// operator triggers a warning.
	/// </summary>
	public RsDisplayAttribute(string propName, string stringValue, eOperatorKind operatorKind)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.String;
		CheckOperatorKind = operatorKind;
		CheckStringValue = stringValue;
		if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
		{
			Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
		}
	}

	public RsDisplayAttribute(string propName, string stringValue, eOperatorKind operatorKind, System.Type enumToStringType, bool allowInvalidValue, int defaultValue, params int[] ignores)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.String;
		CheckOperatorKind = operatorKind;
		CheckStringValue = stringValue;
		MyEnumToStringType = enumToStringType;
		MyEnumToStringDefaultValue = defaultValue;
		MyEnumToStringIgnores = ignores;
		MyAllowInvalidValue = allowInvalidValue;
		if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
		{
			Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
		}
	}

	public RsDisplayAttribute(string propName, string stringValue, eOperatorKind operatorKind, eRsEditorPopup myPopupKind, bool allowInvlidValue, bool drawReloadButton)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.String;
		CheckOperatorKind = operatorKind;
		CheckStringValue = stringValue;
		MyGameDataIDPopupKind = myPopupKind;
		MyAllowInvalidValue = allowInvlidValue;
		MyGameDataIDDrawReloadButton = drawReloadButton;
		if (CheckOperatorKind != eOperatorKind.Equal && CheckOperatorKind != eOperatorKind.NotEqual)
		{
			Debug.LogWarning(string.Format("RsDisplayAttribute Error! < {0} does not allow {1} >", CheckValueKind, CheckOperatorKind));
		}
	}

	/// <summary>
	/// Component checks never assign CheckOperatorKind, so it keeps the enum default Equal (its
	/// first member).
	/// </summary>
	public RsDisplayAttribute(string propName, System.Type componentType, bool hasComponent)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Component;
		CheckSystemType = componentType;
		CheckBoolValue = hasComponent;
	}

	public RsDisplayAttribute(string propName, System.Type componentType, bool hasComponent, System.Type enumToStringType, bool allowInvalidValue, int defaultValue, params int[] ignores)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Component;
		CheckSystemType = componentType;
		CheckBoolValue = hasComponent;
		MyEnumToStringType = enumToStringType;
		MyEnumToStringDefaultValue = defaultValue;
		MyEnumToStringIgnores = ignores;
		MyAllowInvalidValue = allowInvalidValue;
	}

	public RsDisplayAttribute(string propName, System.Type componentType, bool hasComponent, eRsEditorPopup myPopupKind, bool allowInvlidValue, bool drawReloadButton)
	{
		CheckPropertyName = propName;
		CheckValueKind = eValueKind.Component;
		CheckSystemType = componentType;
		CheckBoolValue = hasComponent;
		MyGameDataIDPopupKind = myPopupKind;
		MyAllowInvalidValue = allowInvlidValue;
		MyGameDataIDDrawReloadButton = drawReloadButton;
	}

	/// <summary>
	/// The caller supplies the kind here, so it is validated: the warning is built after
	/// CheckValueKind is assigned, so it names the rejected kind, and then the kind is replaced by
	/// UnDefined. CheckOperatorKind stays Equal.
	/// </summary>
	public RsDisplayAttribute(string propName, System.Type enumType, eValueKind valueKind, bool isDraw, params int[] intValues)
	{
		CheckPropertyName = propName;
		CheckValueKind = valueKind;
		CheckSystemType = enumType;
		CheckEnumValues = intValues;
		CheckBoolValue = isDraw;
		if (valueKind != eValueKind.Enum && valueKind != eValueKind.EnumOr && valueKind != eValueKind.EnumAnd)
		{
			Debug.LogWarning(string.Format("RsDisplayAttribute Error! < enum ValueKind does not allow {0} >", CheckValueKind));
			CheckValueKind = eValueKind.UnDefined;
		}
	}

	/// <summary>
	/// This enum-to-string variant takes a single ignore value and wraps it, because the trailing
	/// params slot is already used by intValues; for example, ignore 0 gives MyEnumToStringIgnores
	/// {0}.
	/// </summary>
	public RsDisplayAttribute(string propName, System.Type enumType, eValueKind valueKind, bool isDraw,
		System.Type enumToStringType, bool allowInvalidValue, int defaultValue, int ignore, params int[] intValues)
	{
		CheckPropertyName = propName;
		CheckValueKind = valueKind;
		CheckSystemType = enumType;
		CheckEnumValues = intValues;
		CheckBoolValue = isDraw;
		MyEnumToStringType = enumToStringType;
		MyEnumToStringDefaultValue = defaultValue;
		MyEnumToStringIgnores = new int[] { ignore };
		MyAllowInvalidValue = allowInvalidValue;
		if (valueKind != eValueKind.Enum && valueKind != eValueKind.EnumOr && valueKind != eValueKind.EnumAnd)
		{
			Debug.LogWarning(string.Format("RsDisplayAttribute Error! < enum ValueKind does not allow {0} >", CheckValueKind));
			CheckValueKind = eValueKind.UnDefined;
		}
	}

	/// <summary>
	/// Same enum validation as above, with the popup group stored instead of the enum-to-string
	/// group.
	/// </summary>
	public RsDisplayAttribute(string propName, System.Type enumType, eValueKind valueKind, bool isDraw, eRsEditorPopup myPopupKind, bool allowInvlidValue, bool drawReloadButton, params int[] intValues)
	{
		CheckPropertyName = propName;
		CheckValueKind = valueKind;
		CheckSystemType = enumType;
		CheckEnumValues = intValues;
		CheckBoolValue = isDraw;
		MyGameDataIDPopupKind = myPopupKind;
		MyAllowInvalidValue = allowInvlidValue;
		MyGameDataIDDrawReloadButton = drawReloadButton;
		if (valueKind != eValueKind.Enum && valueKind != eValueKind.EnumOr && valueKind != eValueKind.EnumAnd)
		{
			Debug.LogWarning(string.Format("RsDisplayAttribute Error! < enum ValueKind does not allow {0} >", CheckValueKind));
			CheckValueKind = eValueKind.UnDefined;
		}
	}
}

/// <summary>
/// Holds only enum-to-string settings: the enum type, values to ignore, whether values outside the
/// enum are allowed, a default value and a filter key name.
/// </summary>
public class RsEnumStringAttribute : PropertyAttribute
{
	public System.Type propType;
	public int[] ignoreValues = null;
	public int ValidDefaultValue = 0;
	public bool AllowInvalidValue = true;
	public string FilterKeyName = string.Empty;

	/// <summary>
	/// When the call passes nothing after filterKeyName, ignoreValues becomes an empty array, not
	/// null; every other argument has a default, so only aType is required.
	/// </summary>
	public RsEnumStringAttribute(System.Type aType, bool allowInvalidValue = true, int defaultValue = 0, string filterKeyName = "", params int[] ignores)
	{
		propType = aType;
		ignoreValues = ignores;
		AllowInvalidValue = allowInvalidValue;
		ValidDefaultValue = defaultValue;
		FilterKeyName = filterKeyName;
	}
}

/// <summary>
/// The initializers are always overwritten, because the single constructor assigns all three
/// fields.
/// </summary>
public class RsGameDataIDAttribute : PropertyAttribute
{
	public eRsEditorPopup popupKind = eRsEditorPopup.dbcItemData;
	public bool AllowInvalidValue = true;
	public bool DrawReloadButton = true;

	public RsGameDataIDAttribute(eRsEditorPopup aType, bool allowInvalidValue = true, bool drawReload = true)
	{
		popupKind = aType;
		AllowInvalidValue = allowInvalidValue;
		DrawReloadButton = drawReload;
	}
}
