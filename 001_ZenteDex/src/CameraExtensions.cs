/*
 * Computes an orthographic camera's visible world rectangle from its orthographic size and the
 * screen aspect, and derives the rectangle's four corners from it.
 */
using UnityEngine;

public static class CameraExtensions
{
	public static Bounds OrthographicBounds(this Camera camera)
	{
		// With size 5 on a 1920x1080 screen the height is 10 and the width about 17.8; the box has
		// zero depth and is centred on the camera position, z included.
		float aspect = (float)Screen.width / (float)Screen.height;
		float height = camera.orthographicSize * 2f;
		Bounds result = new Bounds(camera.transform.position, new UnityEngine.Vector3(height * aspect, height, 0f));
		return result;
	}

	public static UnityEngine.Vector3[] Corners(Camera camera)
	{
		Bounds bounds = OrthographicBounds(camera);
		float x = bounds.size.x;
		float y = bounds.size.y;
		UnityEngine.Vector3 topRight = bounds.center;
		UnityEngine.Vector3 topLeft = bounds.center;
		UnityEngine.Vector3 bottomRight = bounds.center;
		UnityEngine.Vector3 bottomLeft = bounds.center;
		topRight.x += x / 2f;
		topRight.y += y / 2f;
		topLeft.x -= x / 2f;
		topLeft.y += y / 2f;
		bottomRight.x += x / 2f;
		bottomRight.y -= y / 2f;
		bottomLeft.x -= x / 2f;
		bottomLeft.y -= y / 2f;
		return new UnityEngine.Vector3[]
		{
			bottomLeft,
			topLeft,
			topRight,
			bottomRight
		};
	}
}
