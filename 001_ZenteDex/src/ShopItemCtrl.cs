/*
 * Fills a shop list entry with a title, a sprite chosen by name and a prefab name, and shrinks
 * large sprites to fit.
 */
using UnityEngine;

public class ShopItemCtrl : MonoBehaviour
{
	public string spriteName;

	public string prefabName;

	public UILabel itemTitle;

	public tk2dSprite itemSprite;

	private UnityEngine.Vector3 defaultScale;

	private void Awake()
	{
		// Captured before any init, so every resize starts from the inspector scale.
		this.defaultScale = this.itemSprite.scale;
	}

	public void init(string itemName, string spName, string preName)
	{
		this.itemTitle.text = itemName;
		this.itemSprite.spriteId = this.itemSprite.GetSpriteIdByName(spName);
		this.prefabName = preName;
		this.itemSprite.scale = this.defaultScale;
		if (this.itemSprite.GetComponent<Renderer>().bounds.size.x >= 0.3f)
		{
			// The size is read after the sprite changes, using the default scale, so repeated init
			// calls give the same size.
			UnityEngine.Vector3 scale = this.itemSprite.scale * 0.7f;
			scale.z = 1f;
			this.itemSprite.scale = scale;
		}
		else if (this.itemSprite.GetComponent<Renderer>().bounds.size.y > 0.4f)
		{
			// Height is checked only when the width is under 0.3. Either shrink keeps z at 1, so a
			// default scale of (1, 1, 1) becomes (0.7, 0.7, 1).
			UnityEngine.Vector3 scale2 = this.itemSprite.scale * 0.7f;
			scale2.z = 1f;
			this.itemSprite.scale = scale2;
		}
		else
		{
			this.itemSprite.scale = this.defaultScale;
		}
	}

	public void PopItem()
	{
	}
}
