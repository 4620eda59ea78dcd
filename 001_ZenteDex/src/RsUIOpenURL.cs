/*
 * Opens m_url through Application.OpenURL, doing nothing when it is empty.
 */
using UnityEngine;

public class RsUIOpenURL : MonoBehaviour
{
	public string m_url = string.Empty;

	public void OnOpenURL()
	{
		if (!string.IsNullOrEmpty(m_url))
		{
			Application.OpenURL(m_url);
		}
	}
}
