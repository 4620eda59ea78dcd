/*
 * Moves a camera one step per call toward a target, with speed growing with distance.
 */
using UnityEngine;

public class FollowCamera
{
	public float interpVelocity;

	public float minDistance;

	public float followDistance;

	public UnityEngine.Vector3 offset;

	public void StartFollow(UnityEngine.Vector3 target, UnityEngine.Transform cameraTransform, float speed, UnityEngine.Vector3 mOffset)
	{
		mOffset *= 0.1f;
		// The offset added here is the one stored by the previous call; this call's offset, cut to
		// a tenth, takes effect next time.
		target += this.offset;
		UnityEngine.Vector3 nextPosition;
		UnityEngine.Vector3 cameraPosition = cameraTransform.position;
		cameraPosition.z = target.z;
		UnityEngine.Vector3 direction = target - cameraPosition;
		this.offset = mOffset;
		this.interpVelocity = direction.magnitude * speed;
		// Matching z keeps the step in the plane. A distance of 4, speed 2 and a 0.02 s frame give
		// a 0.16 step, of which the Lerp keeps a quarter, 0.04.
		nextPosition = cameraTransform.position + direction.normalized * this.interpVelocity * UnityEngine.Time.deltaTime;
		cameraTransform.position = UnityEngine.Vector3.Lerp(cameraTransform.position, nextPosition, 0.25f);
	}
}
