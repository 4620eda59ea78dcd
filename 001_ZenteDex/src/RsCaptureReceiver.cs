/*
 * Forwards save results to the capture window, ignoring the message text and doing nothing when no
 * window exists.
 */
using UnityEngine;

public class RsCaptureReceiver : MonoBehaviour {

	public void OnSaveComplete(string msg) // 010 //
	{
		if(null != RsCaptureManager.GET)
		{
			RsCaptureManager.GET.OnSaveComplete();
		}
	}

	public void OnSaveFail(string msg) // 010 //
	{
		if(null != RsCaptureManager.GET)
		{
			RsCaptureManager.GET.OnSaveFail();
		}
	}
}
