/*
 * Inspector-set animation names for a placed object, grouped by UI display, production steps,
 * character farming steps and eating. GetAniName maps each eRsPlacementAnimState to its matching
 * string field; None gives an empty string, and an unhandled state logs an error and also gives an
 * empty string.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsPlacementAnimInfo : MonoBehaviour {
	/// <summary>
	/// Only the UI_Inventory and UI_Shop names carry RsEnumStringAttribute with Ref_AnimationLists;
	/// the other name fields are plain strings.
	/// </summary>
	[RsEnumStringAttribute(typeof(ZenteDex.GameData.Ref_AnimationLists))]
	public string UI_Inventory;
	public bool UI_InventoryIsLoop;
	[RsEnumStringAttribute(typeof(ZenteDex.GameData.Ref_AnimationLists))]
	public string UI_Shop;
	public bool UI_ShopIsLoop = false;

	public string Produce_Normal_Ready;
	public string Produce_Select_Ready;
	public string Produce_Start;
	public string Produce_Walk;
	public string Produce_Normal_Doing1;
	public string Produce_Normal_Doing2;
	public string Produce_Normal_Complete;
	public string Produce_Select_Doing1;
	public string Produce_Select_Doing2;
	public string Produce_Select_Complete;
	public string Produce_Select_Remove;

	/// <summary>
	/// Each farming step pairs an animation name with a position object, an attached skin name and
	/// a ForceAni flag defaulting to true.
	/// </summary>
	public string Char_Farming_Start;
	public GameObject Char_Farming_StartPos;
	public string Char_Farming_Start_AttachedSkin;
	public bool Char_Farming_Start_ForceAni = true;

	public string Char_Farming_Select;
	public GameObject Char_Farming_SelectPos;
	public string Char_Farming_Select_AttachedSkin;
	public bool Char_Farming_Select_ForceAni = true;

	public string Char_Farming_Complete;
	public GameObject Char_Farming_CompletePos;
	public string Char_Farming_Complete_AttachedSkin;
	public bool Char_Farming_Complete_ForceAni = true;

  /// <summary>
  /// Eating uses the same name, skin and ForceAni set, without a position object.
  /// </summary>
  public string Char_EatFood;
  public string Char_EatFood_AttachedSkin;
  public bool Char_EatFood_ForceAni = true;

  /// <summary>
  /// Only the name is returned; the loop, position, skin and ForceAni fields are separate and not
  /// part of this lookup.
  /// </summary>
  public string GetAniName(eRsPlacementAnimState state) {
    switch (state) {
    case eRsPlacementAnimState.None: return string.Empty;

    case eRsPlacementAnimState.UI_Inventory: return UI_Inventory;
    case eRsPlacementAnimState.UI_Shop: return UI_Shop;

    case eRsPlacementAnimState.Produce_Normal_Ready: return Produce_Normal_Ready;
    case eRsPlacementAnimState.Produce_Select_Ready: return Produce_Select_Ready;
    case eRsPlacementAnimState.Produce_Start: return Produce_Start;
    case eRsPlacementAnimState.Produce_Walk: return Produce_Walk;
    case eRsPlacementAnimState.Produce_Normal_Doing1: return Produce_Normal_Doing1;
    case eRsPlacementAnimState.Produce_Normal_Doing2: return Produce_Normal_Doing2;
    case eRsPlacementAnimState.Produce_Normal_Complete: return Produce_Normal_Complete;
    case eRsPlacementAnimState.Produce_Select_Doing1: return Produce_Select_Doing1;
    case eRsPlacementAnimState.Produce_Select_Doing2: return Produce_Select_Doing2;
    case eRsPlacementAnimState.Produce_Select_Complete: return Produce_Select_Complete;
    case eRsPlacementAnimState.Produce_Select_Remove: return Produce_Select_Remove;

    case eRsPlacementAnimState.Char_Farming_Start: return Char_Farming_Start;
    case eRsPlacementAnimState.Char_Farming_Select: return Char_Farming_Select;
    case eRsPlacementAnimState.Char_Farming_Complete: return Char_Farming_Complete;

    case eRsPlacementAnimState.Char_Eat_Food:    return Char_EatFood;

    default:
      // The state is passed as the argument for {0} in the message.
      RsDebug.LogError(eRsDebug.FieldObject, "RsPlacementAnimInfo.GetAniName [ Unknown Define = {0} ]", state);
      break;
    }

    return string.Empty;
  }
}
