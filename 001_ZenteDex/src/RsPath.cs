/*
 * Builds editor asset paths for the prefabs of placeable items from their ResId, under the
 * Furnitures folder for furniture and under FarmingObjs for produce type. For example, a furniture
 * ResId 1001 gives Assets/Resources/Prefabs/Furnitures/1001.prefab. Any other item type or place
 * type yields an empty string.
 */
using UnityEngine;

//! 애셋명 통일을 위해 RSPath를 만든다.
public static class RsPath
{
    public static string    FurniturePrefabFolder   = @"Assets/Resources/Prefabs/Furnitures/";
    public static string    FarmingObjPrefabFolder  = @"Assets/Resources/Prefabs/FarmingObjs/";



    //rsbundlerw를 사용하지 않을 시 사용되는 경로
    //param : ZenteDex.GameData.DBC_ItemData
    public static string GetFieldObjectPrefabAssetPath(ZenteDex.GameData.DBC_ItemData dbcItemData)
    {
        if (dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM)
        {
            if (dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.FURNITURETYPE)
            {
                return string.Format("{0}{1}.prefab", FurniturePrefabFolder, dbcItemData.ResId);
            }
            else if (dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
            {
                return string.Format("{0}{1}.prefab", FarmingObjPrefabFolder, dbcItemData.ResId);
            }
        }

        return string.Empty;
    }
}
