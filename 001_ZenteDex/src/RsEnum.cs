/*
 * Caches two-way lookups between enum member names and values for a fixed set of game enums, with
 * one independent block of two dictionaries and a flag per enum type. Each block fills its
 * dictionaries lazily on first use from System.Enum.GetNames and GetValues. The public Init_
 * methods therefore only need calling to pay that cost early; the _GetValue and _GetName lookups
 * call them themselves. Name-to-value lookup never throws for an unknown name and returns a
 * per-enum fallback member instead. Value-to-name lookup indexes the dictionary directly and
 * throws KeyNotFoundException for a value with no named member. All state is static and lives for
 * the whole process.
 */
using System.Collections.Generic;
using System;

public static class RsEnum
{
	/// <summary>
	/// Stays false until both dictionaries below have been filled; every lookup for this enum
	/// checks it first through Init_Ref_AnimationLists.
	/// </summary>
	private static bool isInit_Ref_AnimationLists = false;
	/// <summary>
	/// Keys are the member names exactly as Enum.GetNames returns them, compared with the default
	/// ordinal, case-sensitive string comparer, so a name that differs only in letter case is not
	/// found.
	/// </summary>
	private static Dictionary<string, ZenteDex.GameData.Ref_AnimationLists> Ref_AnimationLists_StringToEnum = new Dictionary<string, ZenteDex.GameData.Ref_AnimationLists>();
	private static Dictionary<ZenteDex.GameData.Ref_AnimationLists, string> Ref_AnimationLists_EnumToString = new Dictionary<ZenteDex.GameData.Ref_AnimationLists, string>();

	/// <summary>
	/// Builds both maps once; later calls return at the flag check. Pairing names[i] with values[i]
	/// works because GetNames and GetValues both order members by the unsigned magnitude of their
	/// value, so index i is the same member in both arrays. Each member needs a distinct numeric
	/// value: two names sharing one value make the second EnumToString.Add throw ArgumentException.
	/// </summary>
	public static void Init_Ref_AnimationLists()
	{
		if (!isInit_Ref_AnimationLists)
		{
			string[] names = System.Enum.GetNames(typeof(ZenteDex.GameData.Ref_AnimationLists));
			// GetValues returns an array whose runtime type is the enum's own array type, so the
			// as-cast yields a typed array rather than null.
			var values = System.Enum.GetValues(typeof(ZenteDex.GameData.Ref_AnimationLists)) as ZenteDex.GameData.Ref_AnimationLists[];
			for (int i = 0; i < names.Length; i++)
			{
				Ref_AnimationLists_StringToEnum.Add(names[i], values[i]);
				Ref_AnimationLists_EnumToString.Add(values[i], names[i]);
			}
			isInit_Ref_AnimationLists = true;
		}
	}

	/// <summary>
	/// Returns the member whose name matches exactly, or Ref_AnimationLists.Max when none does. For
	/// example, a name that is not declared fails ContainsKey and takes the first branch, yielding
	/// Max. Because Max is itself a member, the input "Max" and an unknown name give the same
	/// result. A null name makes ContainsKey throw ArgumentNullException.
	/// </summary>
	public static ZenteDex.GameData.Ref_AnimationLists Ref_AnimationLists_GetValue(string name)
	{
		Init_Ref_AnimationLists();

		ZenteDex.GameData.Ref_AnimationLists ret;
		if (!Ref_AnimationLists_StringToEnum.ContainsKey(name))
		{
			ret = ZenteDex.GameData.Ref_AnimationLists.Max;
		}
		else
		{
			ret = Ref_AnimationLists_StringToEnum[name];
		}

		return ret;
	}

	/// <summary>
	/// Returns the declared name for value. An integer cast to the enum that matches no member is
	/// not a key, and the indexer throws KeyNotFoundException; there is no fallback name here.
	/// </summary>
	public static string Ref_AnimationLists_GetName(ZenteDex.GameData.Ref_AnimationLists value)
	{
		Init_Ref_AnimationLists();
		return Ref_AnimationLists_EnumToString[value];
	}
	private static bool isInit_eBundleNameType = false;
	private static Dictionary<string, eBundleNameType> eBundleNameType_StringToEnum = new Dictionary<string, eBundleNameType>();
	private static Dictionary<eBundleNameType, string> eBundleNameType_EnumToString = new Dictionary<eBundleNameType, string>();

	/// <summary>
	/// Public so callers can build the eBundleNameType maps ahead of the first lookup; repeated
	/// calls cost one flag check.
	/// </summary>
	public static void Init_eBundleNameType()
	{
		if (!isInit_eBundleNameType)
		{
			string[] names = System.Enum.GetNames(typeof(eBundleNameType));
			var values = System.Enum.GetValues(typeof(eBundleNameType)) as eBundleNameType[];
			for (int i = 0; i < names.Length; i++)
			{
				eBundleNameType_StringToEnum.Add(names[i], values[i]);
				eBundleNameType_EnumToString.Add(values[i], names[i]);
			}
			isInit_eBundleNameType = true;
		}
	}

	/// <summary>
	/// Unknown names fall back to eBundleNameType.None rather than a Max member, so a name that
	/// fails to match cannot be told apart from the literal "None".
	/// </summary>
	public static eBundleNameType eBundleNameType_GetValue(string name)
	{
		Init_eBundleNameType();

		eBundleNameType ret;
		if (!eBundleNameType_StringToEnum.ContainsKey(name))
		{
			ret = eBundleNameType.None;
		}
		else
		{
			ret = eBundleNameType_StringToEnum[name];
		}

		return ret;
	}

	/// <summary>
	/// Throws KeyNotFoundException for any value that is not a declared eBundleNameType member.
	/// </summary>
	public static string eBundleNameType_GetName(eBundleNameType value)
	{
		Init_eBundleNameType();
		return eBundleNameType_EnumToString[value];
	}
	private static bool isInit_eRsSortingLayer = false;
	private static Dictionary<string, eRsSortingLayer> eRsSortingLayer_StringToEnum = new Dictionary<string, eRsSortingLayer>();
	private static Dictionary<eRsSortingLayer, string> eRsSortingLayer_EnumToString = new Dictionary<eRsSortingLayer, string>();

	public static void Init_eRsSortingLayer()
	{
		if (!isInit_eRsSortingLayer)
		{
			string[] names = System.Enum.GetNames(typeof(eRsSortingLayer));
			var values = System.Enum.GetValues(typeof(eRsSortingLayer)) as eRsSortingLayer[];
			for (int i = 0; i < names.Length; i++)
			{
				eRsSortingLayer_StringToEnum.Add(names[i], values[i]);
				eRsSortingLayer_EnumToString.Add(values[i], names[i]);
			}
			isInit_eRsSortingLayer = true;
		}
	}

	/// <summary>
	/// An unrecognised layer name yields eRsSortingLayer.Default, so a misspelt layer silently
	/// lands on that member instead of raising an error.
	/// </summary>
	public static eRsSortingLayer eRsSortingLayer_GetValue(string name)
	{
		Init_eRsSortingLayer();

		eRsSortingLayer ret;
		if (!eRsSortingLayer_StringToEnum.ContainsKey(name))
		{
			ret = eRsSortingLayer.Default;
		}
		else
		{
			ret = eRsSortingLayer_StringToEnum[name];
		}

		return ret;
	}

	public static string eRsSortingLayer_GetName(eRsSortingLayer value)
	{
		Init_eRsSortingLayer();
		return eRsSortingLayer_EnumToString[value];
	}
	private static bool isInit_Ref_MessageBox = false;
	private static Dictionary<string, ZenteDex.GameData.Ref_MessageBox> Ref_MessageBox_StringToEnum = new Dictionary<string, ZenteDex.GameData.Ref_MessageBox>();
	private static Dictionary<ZenteDex.GameData.Ref_MessageBox, string> Ref_MessageBox_EnumToString = new Dictionary<ZenteDex.GameData.Ref_MessageBox, string>();

	public static void Init_Ref_MessageBox()
	{
		if (!isInit_Ref_MessageBox)
		{
			string[] names = System.Enum.GetNames(typeof(ZenteDex.GameData.Ref_MessageBox));
			var values = System.Enum.GetValues(typeof(ZenteDex.GameData.Ref_MessageBox)) as ZenteDex.GameData.Ref_MessageBox[];
			for (int i = 0; i < names.Length; i++)
			{
				Ref_MessageBox_StringToEnum.Add(names[i], values[i]);
				Ref_MessageBox_EnumToString.Add(values[i], names[i]);
			}
			isInit_Ref_MessageBox = true;
		}
	}

	/// <summary>
	/// Same Max fallback as the animation list lookup: an unmatched message box name and the name
	/// "Max" both return Ref_MessageBox.Max.
	/// </summary>
	public static ZenteDex.GameData.Ref_MessageBox Ref_MessageBox_GetValue(string name)
	{
		Init_Ref_MessageBox();

		ZenteDex.GameData.Ref_MessageBox ret;
		if (!Ref_MessageBox_StringToEnum.ContainsKey(name))
		{
			ret = ZenteDex.GameData.Ref_MessageBox.Max;
		}
		else
		{
			ret = Ref_MessageBox_StringToEnum[name];
		}

		return ret;
	}

	/// <summary>
	/// Both maps are filled by the Init call before the indexer runs, so a first-time call with a
	/// declared member succeeds without any prior setup.
	/// </summary>
	public static string Ref_MessageBox_GetName(ZenteDex.GameData.Ref_MessageBox value)
	{
		Init_Ref_MessageBox();
		return Ref_MessageBox_EnumToString[value];
	}
	private static bool isInit_eNGUIRectKind = false;
	private static Dictionary<string, eNGUIRectKind> eNGUIRectKind_StringToEnum = new Dictionary<string, eNGUIRectKind>();
	private static Dictionary<eNGUIRectKind, string> eNGUIRectKind_EnumToString = new Dictionary<eNGUIRectKind, string>();

	public static void Init_eNGUIRectKind()
	{
		if (!isInit_eNGUIRectKind)
		{
			string[] names = System.Enum.GetNames(typeof(eNGUIRectKind));
			var values = System.Enum.GetValues(typeof(eNGUIRectKind)) as eNGUIRectKind[];
			for (int i = 0; i < names.Length; i++)
			{
				eNGUIRectKind_StringToEnum.Add(names[i], values[i]);
				eNGUIRectKind_EnumToString.Add(values[i], names[i]);
			}
			isInit_eNGUIRectKind = true;
		}
	}

	/// <summary>
	/// Unknown rect kind names return eNGUIRectKind.Max.
	/// </summary>
	public static eNGUIRectKind eNGUIRectKind_GetValue(string name)
	{
		Init_eNGUIRectKind();

		eNGUIRectKind ret;
		if (!eNGUIRectKind_StringToEnum.ContainsKey(name))
		{
			ret = eNGUIRectKind.Max;
		}
		else
		{
			ret = eNGUIRectKind_StringToEnum[name];
		}

		return ret;
	}

	public static string eNGUIRectKind_GetName(eNGUIRectKind value)
	{
		Init_eNGUIRectKind();
		return eNGUIRectKind_EnumToString[value];
	}
	private static bool isInit_eRsSceneType = false;
	private static Dictionary<string, eRsSceneType> eRsSceneType_StringToEnum = new Dictionary<string, eRsSceneType>();
	private static Dictionary<eRsSceneType, string> eRsSceneType_EnumToString = new Dictionary<eRsSceneType, string>();

	public static void Init_eRsSceneType()
	{
		if (!isInit_eRsSceneType)
		{
			string[] names = System.Enum.GetNames(typeof(eRsSceneType));
			var values = System.Enum.GetValues(typeof(eRsSceneType)) as eRsSceneType[];
			for (int i = 0; i < names.Length; i++)
			{
				eRsSceneType_StringToEnum.Add(names[i], values[i]);
				eRsSceneType_EnumToString.Add(values[i], names[i]);
			}
			isInit_eRsSceneType = true;
		}
	}

	/// <summary>
	/// Unknown scene names map to eRsSceneType.None.
	/// </summary>
	public static eRsSceneType eRsSceneType_GetValue(string name)
	{
		Init_eRsSceneType();

		eRsSceneType ret;
		if (!eRsSceneType_StringToEnum.ContainsKey(name))
		{
			ret = eRsSceneType.None;
		}
		else
		{
			ret = eRsSceneType_StringToEnum[name];
		}

		return ret;
	}

	public static string eRsSceneType_GetName(eRsSceneType value)
	{
		Init_eRsSceneType();
		return eRsSceneType_EnumToString[value];
	}
	private static bool isInit_eRsUISound = false;
	private static Dictionary<string, eRsUISound> eRsUISound_StringToEnum = new Dictionary<string, eRsUISound>();
	private static Dictionary<eRsUISound, string> eRsUISound_EnumToString = new Dictionary<eRsUISound, string>();

	public static void Init_eRsUISound()
	{
		if (!isInit_eRsUISound)
		{
			string[] names = System.Enum.GetNames(typeof(eRsUISound));
			var values = System.Enum.GetValues(typeof(eRsUISound)) as eRsUISound[];
			for (int i = 0; i < names.Length; i++)
			{
				eRsUISound_StringToEnum.Add(names[i], values[i]);
				eRsUISound_EnumToString.Add(values[i], names[i]);
			}
			isInit_eRsUISound = true;
		}
	}

	/// <summary>
	/// An unmatched sound name yields eRsUISound.None, so the result of a failed lookup is the same
	/// as the value for the name "None".
	/// </summary>
	public static eRsUISound eRsUISound_GetValue(string name)
	{
		Init_eRsUISound();

		eRsUISound ret;
		if (!eRsUISound_StringToEnum.ContainsKey(name))
		{
			ret = eRsUISound.None;
		}
		else
		{
			ret = eRsUISound_StringToEnum[name];
		}

		return ret;
	}

	public static string eRsUISound_GetName(eRsUISound value)
	{
		Init_eRsUISound();
		return eRsUISound_EnumToString[value];
	}
	private static bool isInit_eRsUITweenButton = false;
	private static Dictionary<string, eRsUITweenButton> eRsUITweenButton_StringToEnum = new Dictionary<string, eRsUITweenButton>();
	private static Dictionary<eRsUITweenButton, string> eRsUITweenButton_EnumToString = new Dictionary<eRsUITweenButton, string>();

	public static void Init_eRsUITweenButton()
	{
		if (!isInit_eRsUITweenButton)
		{
			string[] names = System.Enum.GetNames(typeof(eRsUITweenButton));
			var values = System.Enum.GetValues(typeof(eRsUITweenButton)) as eRsUITweenButton[];
			for (int i = 0; i < names.Length; i++)
			{
				eRsUITweenButton_StringToEnum.Add(names[i], values[i]);
				eRsUITweenButton_EnumToString.Add(values[i], names[i]);
			}
			isInit_eRsUITweenButton = true;
		}
	}

	/// <summary>
	/// Unknown tween button names fall back to eRsUITweenButton.None.
	/// </summary>
	public static eRsUITweenButton eRsUITweenButton_GetValue(string name)
	{
		Init_eRsUITweenButton();

		eRsUITweenButton ret;
		if (!eRsUITweenButton_StringToEnum.ContainsKey(name))
		{
			ret = eRsUITweenButton.None;
		}
		else
		{
			ret = eRsUITweenButton_StringToEnum[name];
		}

		return ret;
	}

	public static string eRsUITweenButton_GetName(eRsUITweenButton value)
	{
		Init_eRsUITweenButton();
		return eRsUITweenButton_EnumToString[value];
	}
	private static bool isInit_eRsUITweenWidget = false;
	private static Dictionary<string, eRsUITweenWidget> eRsUITweenWidget_StringToEnum = new Dictionary<string, eRsUITweenWidget>();
	private static Dictionary<eRsUITweenWidget, string> eRsUITweenWidget_EnumToString = new Dictionary<eRsUITweenWidget, string>();

	public static void Init_eRsUITweenWidget()
	{
		if (!isInit_eRsUITweenWidget)
		{
			string[] names = System.Enum.GetNames(typeof(eRsUITweenWidget));
			var values = System.Enum.GetValues(typeof(eRsUITweenWidget)) as eRsUITweenWidget[];
			for (int i = 0; i < names.Length; i++)
			{
				eRsUITweenWidget_StringToEnum.Add(names[i], values[i]);
				eRsUITweenWidget_EnumToString.Add(values[i], names[i]);
			}
			isInit_eRsUITweenWidget = true;
		}
	}

	/// <summary>
	/// Unknown tween widget names fall back to eRsUITweenWidget.None.
	/// </summary>
	public static eRsUITweenWidget eRsUITweenWidget_GetValue(string name)
	{
		Init_eRsUITweenWidget();

		eRsUITweenWidget ret;
		if (!eRsUITweenWidget_StringToEnum.ContainsKey(name))
		{
			ret = eRsUITweenWidget.None;
		}
		else
		{
			ret = eRsUITweenWidget_StringToEnum[name];
		}

		return ret;
	}

	public static string eRsUITweenWidget_GetName(eRsUITweenWidget value)
	{
		Init_eRsUITweenWidget();
		return eRsUITweenWidget_EnumToString[value];
	}
	private static bool isInit_eRsUITweenSelf = false;
	private static Dictionary<string, eRsUITweenSelf> eRsUITweenSelf_StringToEnum = new Dictionary<string, eRsUITweenSelf>();
	private static Dictionary<eRsUITweenSelf, string> eRsUITweenSelf_EnumToString = new Dictionary<eRsUITweenSelf, string>();

	public static void Init_eRsUITweenSelf()
	{
		if (!isInit_eRsUITweenSelf)
		{
			string[] names = System.Enum.GetNames(typeof(eRsUITweenSelf));
			var values = System.Enum.GetValues(typeof(eRsUITweenSelf)) as eRsUITweenSelf[];
			for (int i = 0; i < names.Length; i++)
			{
				eRsUITweenSelf_StringToEnum.Add(names[i], values[i]);
				eRsUITweenSelf_EnumToString.Add(values[i], names[i]);
			}
			isInit_eRsUITweenSelf = true;
		}
	}

	/// <summary>
	/// Unknown tween self names fall back to eRsUITweenSelf.None.
	/// </summary>
	public static eRsUITweenSelf eRsUITweenSelf_GetValue(string name)
	{
		Init_eRsUITweenSelf();

		eRsUITweenSelf ret;
		if (!eRsUITweenSelf_StringToEnum.ContainsKey(name))
		{
			ret = eRsUITweenSelf.None;
		}
		else
		{
			ret = eRsUITweenSelf_StringToEnum[name];
		}

		return ret;
	}

	public static string eRsUITweenSelf_GetName(eRsUITweenSelf value)
	{
		Init_eRsUITweenSelf();
		return eRsUITweenSelf_EnumToString[value];
	}
	private static bool isInit_Ref_PushData = false;
	private static Dictionary<string, ZenteDex.GameData.Ref_PushData> Ref_PushData_StringToEnum = new Dictionary<string, ZenteDex.GameData.Ref_PushData>();
	private static Dictionary<ZenteDex.GameData.Ref_PushData, string> Ref_PushData_EnumToString = new Dictionary<ZenteDex.GameData.Ref_PushData, string>();

	public static void Init_Ref_PushData()
	{
		if (!isInit_Ref_PushData)
		{
			string[] names = System.Enum.GetNames(typeof(ZenteDex.GameData.Ref_PushData));
			var values = System.Enum.GetValues(typeof(ZenteDex.GameData.Ref_PushData)) as ZenteDex.GameData.Ref_PushData[];
			for (int i = 0; i < names.Length; i++)
			{
				Ref_PushData_StringToEnum.Add(names[i], values[i]);
				Ref_PushData_EnumToString.Add(values[i], names[i]);
			}
			isInit_Ref_PushData = true;
		}
	}

	/// <summary>
	/// Unmatched push data names return Ref_PushData.Max.
	/// </summary>
	public static ZenteDex.GameData.Ref_PushData Ref_PushData_GetValue(string name)
	{
		Init_Ref_PushData();

		ZenteDex.GameData.Ref_PushData ret;
		if (!Ref_PushData_StringToEnum.ContainsKey(name))
		{
			ret = ZenteDex.GameData.Ref_PushData.Max;
		}
		else
		{
			ret = Ref_PushData_StringToEnum[name];
		}

		return ret;
	}

	public static string Ref_PushData_GetName(ZenteDex.GameData.Ref_PushData value)
	{
		Init_Ref_PushData();
		return Ref_PushData_EnumToString[value];
	}
	private static bool isInit_eRsDebug = false;
	private static Dictionary<string, eRsDebug> eRsDebug_StringToEnum = new Dictionary<string, eRsDebug>();
	private static Dictionary<eRsDebug, string> eRsDebug_EnumToString = new Dictionary<eRsDebug, string>();

	public static void Init_eRsDebug()
	{
		if (!isInit_eRsDebug)
		{
			string[] names = System.Enum.GetNames(typeof(eRsDebug));
			var values = System.Enum.GetValues(typeof(eRsDebug)) as eRsDebug[];
			for (int i = 0; i < names.Length; i++)
			{
				eRsDebug_StringToEnum.Add(names[i], values[i]);
				eRsDebug_EnumToString.Add(values[i], names[i]);
			}
			isInit_eRsDebug = true;
		}
	}

	/// <summary>
	/// The only block whose fallback is not a named member; an unknown name returns the enum's zero
	/// value.
	/// </summary>
	public static eRsDebug eRsDebug_GetValue(string name)
	{
		Init_eRsDebug();

		eRsDebug ret;
		if (!eRsDebug_StringToEnum.ContainsKey(name))
		{
			// Assigns the enum's zero value, whichever member, if any, is declared as 0. If no
			// member has value 0, passing this result to eRsDebug_GetName throws
			// KeyNotFoundException.
			ret = 0;
		}
		else
		{
			ret = eRsDebug_StringToEnum[name];
		}

		return ret;
	}

	public static string eRsDebug_GetName(eRsDebug value)
	{
		Init_eRsDebug();
		return eRsDebug_EnumToString[value];
	}
	private static bool isInit_Ref_GameString = false;
	private static Dictionary<string, ZenteDex.GameData.Ref_GameString> Ref_GameString_StringToEnum = new Dictionary<string, ZenteDex.GameData.Ref_GameString>();
	private static Dictionary<ZenteDex.GameData.Ref_GameString, string> Ref_GameString_EnumToString = new Dictionary<ZenteDex.GameData.Ref_GameString, string>();

	public static void Init_Ref_GameString()
	{
		if (!isInit_Ref_GameString)
		{
			string[] names = System.Enum.GetNames(typeof(ZenteDex.GameData.Ref_GameString));
			var values = System.Enum.GetValues(typeof(ZenteDex.GameData.Ref_GameString)) as ZenteDex.GameData.Ref_GameString[];
			for (int i = 0; i < names.Length; i++)
			{
				Ref_GameString_StringToEnum.Add(names[i], values[i]);
				Ref_GameString_EnumToString.Add(values[i], names[i]);
			}
			isInit_Ref_GameString = true;
		}
	}

	/// <summary>
	/// Unmatched game string names return Ref_GameString.Max. The map holds one entry per member,
	/// so a large enum costs one pass over all names on first use.
	/// </summary>
	public static ZenteDex.GameData.Ref_GameString Ref_GameString_GetValue(string name)
	{
		Init_Ref_GameString();

		ZenteDex.GameData.Ref_GameString ret;
		if (!Ref_GameString_StringToEnum.ContainsKey(name))
		{
			ret = ZenteDex.GameData.Ref_GameString.Max;
		}
		else
		{
			ret = Ref_GameString_StringToEnum[name];
		}

		return ret;
	}

	/// <summary>
	/// Like the other _GetName methods, this indexes without a ContainsKey check, so only declared
	/// members are accepted.
	/// </summary>
	public static string Ref_GameString_GetName(ZenteDex.GameData.Ref_GameString value)
	{
		Init_Ref_GameString();
		return Ref_GameString_EnumToString[value];
	}

}
