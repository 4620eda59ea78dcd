/*
 * Finds the camera that renders a given layer and caches it per layer. It converts world positions
 * between two cameras by passing through viewport space, so a point keeps its place on screen when
 * it moves from the field camera to the UI camera or back. FieldCamera and UICamera are lookups
 * through the same cache, not stored fields.
 */
using UnityEngine;
using System.Collections.Generic;

internal static class RsCamera
{
	public static Camera mHudCamera;

	public static Dictionary<int, Camera> LayerToCameraDic = new Dictionary<int, Camera>();

	/// <summary>
	/// The viewport z from the source camera is reused as the distance in front of the new camera,
	/// so z only keeps its meaning when ZIsZero is false.
	/// </summary>
	public static Vector3 NewCameraWorldPos(GameObject srcObject, int newLayer, bool ZIsZero)
	{
		Camera srcCamera = FindCameraForLayer(srcObject.layer);
		Camera newLayerCamera = FindCameraForLayer(newLayer);
		Vector3 result = newLayerCamera.ViewportToWorldPoint(srcCamera.WorldToViewportPoint(srcObject.transform.position));

		if (ZIsZero)
		{
			result.z = 0.0f;
		}

		return result;
	}

	public static Camera FieldCamera
	{
		get
		{
			return RsCamera.FindCameraForLayer(RsGameLayer.Field);
		}
	}

	public static Camera UICamera
	{
		get
		{
			return RsCamera.FindCameraForLayer(RsGameLayer.UI);
		}
	}

	/// <summary>
	/// A cached entry is used unless it compares equal to null, which includes a destroyed camera,
	/// and then the search runs again. Camera.main is taken first if its culling mask has the
	/// layer, but the loop that follows overrides it with the last enabled matching camera. For
	/// example, layer 8 tests mask 256. A failed search is not cached, so it repeats on the next
	/// call.
	/// </summary>
	public static Camera FindCameraForLayer(int layer)
	{
		Camera camera;
		LayerToCameraDic.TryGetValue(layer, out camera);
		if (camera == null)
		{
			var camMask = 1 << layer;

			var main = Camera.main;
			if (main && (main.cullingMask & camMask) != 0)
				camera = main;

			var cameras = new Camera[Camera.allCamerasCount];
			var cameraCount = Camera.GetAllCameras(cameras);
			for (var i = 0; i < cameraCount; i += 1)
			{
				main = cameras[i];
				if (main && main.enabled && (main.cullingMask & camMask) != 0)
					camera = main;
			}

			if (camera != null)
			{
				LayerToCameraDic[layer] = camera;
			}
		}

		return camera;
	}

	// FieldCamera의 WorldPosition과 동일한 UserInterfaceCamera의 WorldPosition  
	public static Vector3 FieldPos_To_UIPos(Vector3 fieldWorldPos, bool ZIsZero = true)
	{
		if (FieldCamera != null && UICamera != null)
		{
			Vector3 uiWorldPos = UICamera.ViewportToWorldPoint(FieldCamera.WorldToViewportPoint(fieldWorldPos));
			if (ZIsZero)
			{
				uiWorldPos.z = 0f;
			}
			return uiWorldPos;
		}
		RsDebug.LogWarning(eRsDebug.UI, "RsCamera.FieldPos_To_UIPos [ FieldCamera = {0}, UICamera = {1} ]", FieldCamera, UICamera);
		return Vector3.zero;
	}

	// UICamera WorldPosition과 동일한  FieldCamera WorldPosition
	public static Vector3 UIPos_To_FieldPos(Vector3 uiWorldPos, bool ZIsZero = true)
	{
		if (FieldCamera != null && UICamera != null)
		{
			Vector3 fieldWorldPos = FieldCamera.ViewportToWorldPoint(UICamera.WorldToViewportPoint(uiWorldPos));
			if (ZIsZero)
			{
				fieldWorldPos.z = FieldCamera.transform.position.z;
			}
			return fieldWorldPos;
		}
		RsDebug.LogWarning(eRsDebug.UI, "RsCamera.UIPos_To_FieldPos [ FieldCamera = {0}, UICamera = {1} ]", FieldCamera, UICamera);
		return Vector3.zero;
	}
}
