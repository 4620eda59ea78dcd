/*
 * Turns its own GameObject on or off, for wiring to UI events.
 */
using UnityEngine;


public class ObjectAcivator : MonoBehaviour
{
	public void SetActive()
	{
		this.gameObject.SetActive(true);
	}
	public void SetDeActive()
	{
		this.gameObject.SetActive(false);
	}

}
