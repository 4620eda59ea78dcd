/*
 * A bouncing sprite icon spawned from the prefab pool; Spawn takes a pooled instance, sets its
 * tk2d sprite from the icon collection and starts the base motion, and the finish callback returns
 * it to the pool.
 */
using UnityEngine;

public class RsFarmingResultObject : RsFarmingResultMove
{
	public tk2dSprite IconSprite;

	public static void Spawn(string iconName, int createIndex, Vector3 currentPos, Vector3 targetPos)
	{
		var collection = RsGlobalCollectionMgr.Get.GetCollection(RsGlobalCollectionMgr.eKind.Icon);

		RsFarmingResultObject obj = RsPrefabPool.Get.Spawn_FarmingResultObject();
		if (obj != null)
		{
			obj.InitObject(collection, iconName, createIndex, currentPos, targetPos);
		}
	}

	public void InitObject( tk2dSpriteCollectionData collection, string iconName, int createIndex, Vector3 currentPos, Vector3 targetPos)
	{
		// The pooled object despawns itself as soon as its motion ends.
		OnActionFinished = DespawnObject;

		if ( IconSprite != null )
		{
			IconSprite.SetSprite(iconName, "dummy_item_icon", collection);
			IconSprite.MakePixelPerfect();
		}

		ShowAction(createIndex, currentPos, targetPos);
	}

	void DespawnObject(RsFarmingResultMove move)
	{
		RsPrefabPool.Get.Despawn_FarmingResultObject(this);
	}
}
