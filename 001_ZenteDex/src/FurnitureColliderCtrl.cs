/*
 * Relays 3D trigger enter and exit on this collider to the nearest RsFieldDepthTrigger on this
 * object or its parents. It passes along the other collider's own nearest trigger, or null when
 * that collider has none, and relays nothing when this object has none.
 */
using UnityEngine;

public class FurnitureColliderCtrl : MonoBehaviour
{
	private RsFieldDepthTrigger parentDepthTrigger;

	private void Awake()
	{
		if (this.parentDepthTrigger == null)
		{
			this.parentDepthTrigger = base.gameObject.GetComponentInParent<RsFieldDepthTrigger>();
		}
	}

	private void OnTriggerEnter(Collider coll)
	{
		if (this.parentDepthTrigger != null)
		{
			this.parentDepthTrigger.OnTriggerEnter(coll.GetComponentInParent<RsFieldDepthTrigger>());
		}
	}

	private void OnTriggerExit(Collider coll)
	{
		if (this.parentDepthTrigger != null)
		{
			this.parentDepthTrigger.OnTriggerExit(coll.GetComponentInParent<RsFieldDepthTrigger>());
		}
	}
}
