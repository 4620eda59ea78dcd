/*
 * Before each render of the attached camera, in edit mode as well, publishes its camera-to-world
 * and world-to-camera matrices as global shader matrices.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RsShaderCameraSetting : MonoBehaviour
{
	private Camera myCamera;

	void Awake()
	{
		myCamera = gameObject.GetComponent<Camera>();
	}

	void OnPreRender()
	{
		if (myCamera != null)
		{
			Shader.SetGlobalMatrix("_Camera2World", myCamera.cameraToWorldMatrix);
			Shader.SetGlobalMatrix("_World2Camera", myCamera.worldToCameraMatrix);
		}
	}
}
