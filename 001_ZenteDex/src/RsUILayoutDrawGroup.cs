/*
 * Declares a draw item type that adds nothing to RsUILayoutDrawItem.
 */
using UnityEngine;


public class RsUILayoutDrawGroup : RsUILayoutDrawItem
{

}
