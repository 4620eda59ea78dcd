using UnityEngine;

/// <summary>
/// A plane with its own local space on the field (RsFieldTileMgr, RsFieldObject).
/// </summary>
public interface IFieldPlane
{
    Plane Field_Plane();
    Vector3 Field_LocalToWorld(float x, float y, float z);
    Vector3 Field_LocalToWorld(Vector3 localPos);
    Vector3 Field_WorldToLocal(float x, float y, float z);
    Vector3 Field_WorldToLocal(Vector3 worldPos);
    Vector3 Field_PlaneWorldPos();
}
