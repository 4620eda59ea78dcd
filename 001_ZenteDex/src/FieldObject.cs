/*
 * Groups the tk2d sprite, action controller, color component and Spine skeleton found on one field
 * object so they can be shown, hidden, depth-sorted and tinted together. The constructor looks the
 * components up once, and later calls act only on those that exist. SetSpriteDepth passes a shared
 * depth counter through each renderer, so callers can chain several infos into one ascending sort
 * order.
 */
using UnityEngine;

/// <summary>
/// 필드 간 필드오브젝트의 그리기 순서.
/// </summary>
public class RsSortingOrderSettingInfo
{
	protected eRsFieldObjectDrawKind CurrentKind;

	public tk2dBaseSprite sprite;
	public RsFieldActionCtrl actionCtrl;
	public RsFieldColor fieldColor;

	public SkeletonAnimation skelAnim;

	public RsSortingOrderSettingInfo (GameObject obj, eRsFieldObjectDrawKind kind = eRsFieldObjectDrawKind.AlwaysDraw)
	{
		// With a null object every component stays null and CurrentKind keeps its default, so
		// later calls do nothing.
		if (obj != null) {
			CurrentKind = kind;
			sprite = obj.GetComponent<tk2dBaseSprite> ();
			actionCtrl = obj.GetComponent<RsFieldActionCtrl> ();
			fieldColor = obj.GetComponent<RsFieldColor> ();

			skelAnim = obj.GetComponent<SkeletonAnimation>();
		}
	}

	public void SetSpriteActive (bool active, eRsFieldObjectDrawKind kind)
	{
		// Visible only when active is true and this info is either AlwaysDraw or was built with
		// the requested kind.
		bool sprite_isActive = active && (CurrentKind == eRsFieldObjectDrawKind.AlwaysDraw || CurrentKind.Equals (kind));

		if (sprite != null) {
			sprite.gameObject.SetActive (sprite_isActive);
		}

		if (skelAnim != null) {
			skelAnim.gameObject.SetActive (sprite_isActive);
		}
	}

	public void SetSpriteDepth (string sortinglayerName, ref int depth)
	{
		if (sprite != null) {
			sprite.SortingLayerName = sortinglayerName;
			// Post-increment: with depth 10 the sprite gets 10, and the counter leaves at 11 for
			// the action controller and then the skeleton renderer.
			sprite.SortingOrder = depth++;
		} 

		if (actionCtrl != null) {
			actionCtrl.SetSpriteDepth (sortinglayerName, ref depth);
		}

		if (skelAnim != null) {
			var skeletonAninamAnimationRenderer = skelAnim.gameObject.GetComponent<UnityEngine.Renderer> ();
			if(skeletonAninamAnimationRenderer != null) {
				skeletonAninamAnimationRenderer.sortingLayerName = sortinglayerName;
				skeletonAninamAnimationRenderer.sortingOrder = depth++;
			}
		}
	}

	public Color GetSpriteVisibleColor () {
		// Precedence is the color component, then the sprite, then the skeleton tint, with white
		// when none exist.
		if (fieldColor != null) {
			return fieldColor.GetSpriteVisibleColor ();
		} 

		if (sprite != null) {
			return sprite.color;
		}

		if (skelAnim != null) {
			return skelAnim.TintColor;
		}

		return Color.white;
	}

	public void SetSpriteVisibleColor(Color newColor)  {
		if (fieldColor != null)
			fieldColor.SetSpriteVisibleColor (newColor);
		else {
            if (sprite != null)
                sprite.color = newColor;

			if (skelAnim != null)
				skelAnim.TintColor = newColor;
		}
	}
}

public class RsFieldObjectPutOn : MonoBehaviour
{
}
