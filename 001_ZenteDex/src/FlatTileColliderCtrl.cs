/*
 * Relays 2D trigger enter and exit on this collider to the nearest RsFieldDepthChecker on this
 * object or its parents. It passes along the other collider's own nearest checker, which is null
 * when that collider has none. Nothing is relayed when this object has no checker.
 */
using UnityEngine;

public class FlatTileColliderCtrl : MonoBehaviour
{
	private RsFieldDepthChecker parentObject;

	private void Awake()
	{
		if (this.parentObject == null)
		{
			this.parentObject = base.gameObject.GetComponentInParent<RsFieldDepthChecker>();
		}
	}

	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (this.parentObject != null)
		{
			this.parentObject.OnTriggerEnter(coll.GetComponentInParent<RsFieldDepthChecker>());
		}
	}

	private void OnTriggerExit2D(Collider2D coll)
	{
		if (this.parentObject != null)
		{
			this.parentObject.OnTriggerExit(coll.GetComponentInParent<RsFieldDepthChecker>());
		}
	}
}
