/*
 * Shows or hides its own game object by toggling its active state.
 */
using UnityEngine;

public class RsShowHideHandler : MonoBehaviour 
{

	public void Show ()
	{
		this.gameObject.SetActive(true);
	}

	public void Hide ()
	{
		this.gameObject.SetActive(false);
	}
}
