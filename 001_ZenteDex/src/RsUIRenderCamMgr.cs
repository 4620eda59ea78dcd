/*
 * Captures part of the screen from a camera that normally stays off. Awake disables the camera on
 * this GameObject. GetRenderTexture switches it on for one manual render into a temporary
 * screen-sized RenderTexture, copies the Source rect into a new Texture2D, then restores the
 * camera, the active render target, and frees the temporary texture.
 */
using UnityEngine;

public class RsUIRenderCamMgr : MonoBehaviour {
	static RsUIRenderCamMgr m_instance; 
	
	private Camera RenderCam;
	#region - MonoBehaviour event functions -
	void Awake () 
	{
		m_instance	= this;
		
		RenderCam = GetComponent<Camera>();
		if(RenderCam != null)
			RenderCam.enabled = false;
	}
	
	public void OnDestroy()
	{
		if( m_instance == this )
		{
			m_instance = null;
		}
	}
	
	#endregion
	
	#region - Properties -
	public static RsUIRenderCamMgr Get
	{
		get { return m_instance; }
	}
	#endregion

	#region - Functions -
	public Texture2D GetRenderTexture(Rect Source)
	{
		RsDebug.Log(eRsDebug.ByIxvatec, string.Format("Screen ({0},{1})",Screen.width,Screen.height));
		Texture2D Image = null;
		if(RenderCam)
		{
			RenderTexture temp = RenderTexture.active;
			RenderTexture nRT = new RenderTexture((int)Screen.width,(int)Screen.height,LayerMask.NameToLayer("UI"));
			Image = new Texture2D((int)Source.width,(int)Source.height,TextureFormat.ARGB32,false);
			// ReadPixels reads from RenderTexture.active, so the new target must be active before
			// rendering and reading.
			RenderTexture.active = nRT;
			RenderCam.enabled = true;
			RenderCam.targetTexture = nRT;
			RenderCam.Render();
			Image.ReadPixels(Source,0,0);
			Image.Apply();
			RenderCam.targetTexture = null;
			RenderCam.enabled = false;
			RenderTexture.active = temp;
			Destroy(nRT);
		}
		else
		{
			RsDebug.LogError("Crop RenderCam is Null!");
		}
		// Returns null when the GameObject has no camera.
		return Image;
	}

	#endregion

}
