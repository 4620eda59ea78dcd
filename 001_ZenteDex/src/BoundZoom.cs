/*
 * Keeps a camera's view inside a world rectangle. init records the world-space corners the camera
 * sees at that moment. Each SetBoundZoom call first drags a target by mouse movement while the
 * left button is held. It then recomputes the view corners and pushes the camera back by any
 * amount it pokes past the recorded rectangle. init must run before SetBoundZoom, because until
 * then the limits are all zero.
 */
using UnityEngine;

public class BoundZoom
{
	/// <summary>
	/// Negative, so the target moves opposite to the mouse: a Mouse X axis value of 0.5 moves it by
	/// -0.5.
	/// </summary>
	public float panSpeed = -1f;

	public float maxZoom;

	public float minZoom;

	private UnityEngine.Vector3 bottomLeft;

	private UnityEngine.Vector3 topRight;

	private float cameraMaxY;

	private float cameraMinY;

	private float cameraMaxX;

	private float cameraMinX;

	public void init(Camera camera)
	{
		// The z passed is minus the camera's z, so for a camera at z = -10 each corner is taken on
		// the world plane z = 0.
		this.topRight = camera.ScreenToWorldPoint(new UnityEngine.Vector3(camera.pixelWidth, camera.pixelHeight, -camera.transform.position.z));
		this.bottomLeft = camera.ScreenToWorldPoint(new UnityEngine.Vector3(0f, 0f, -camera.transform.position.z));
		this.cameraMaxX = this.topRight.x;
		this.cameraMaxY = this.topRight.y;
		this.cameraMinX = this.bottomLeft.x;
		this.cameraMinY = this.bottomLeft.y;
	}

	public void SetBoundZoom(Camera camera, GameObject target)
	{
		if (Input.GetMouseButton(0))
		{
			float deltaX = Input.GetAxis("Mouse X") * this.panSpeed;
			float deltaY = Input.GetAxis("Mouse Y") * this.panSpeed;
			target.transform.Translate(deltaX, deltaY, 0f);
		}
		this.topRight = camera.ScreenToWorldPoint(new UnityEngine.Vector3(camera.pixelWidth, camera.pixelHeight, -camera.transform.position.z));
		this.bottomLeft = camera.ScreenToWorldPoint(new UnityEngine.Vector3(0f, 0f, -camera.transform.position.z));
		// Both corners are measured once before any correction, so all four checks compare against
		// the uncorrected view; overshooting the right edge by 2 moves the camera 2 to the left.
		if (this.topRight.x > this.cameraMaxX)
		{
			camera.transform.position = new UnityEngine.Vector3(camera.transform.position.x - (this.topRight.x - this.cameraMaxX), camera.transform.position.y, camera.transform.position.z);
		}
		if (this.topRight.y > this.cameraMaxY)
		{
			camera.transform.position = new UnityEngine.Vector3(camera.transform.position.x, camera.transform.position.y - (this.topRight.y - this.cameraMaxY), camera.transform.position.z);
		}
		if (this.bottomLeft.x < this.cameraMinX)
		{
			camera.transform.position = new UnityEngine.Vector3(camera.transform.position.x + (this.cameraMinX - this.bottomLeft.x), camera.transform.position.y, camera.transform.position.z);
		}
		if (this.bottomLeft.y < this.cameraMinY)
		{
			camera.transform.position = new UnityEngine.Vector3(camera.transform.position.x, camera.transform.position.y + (this.cameraMinY - this.bottomLeft.y), camera.transform.position.z);
		}
	}
}
