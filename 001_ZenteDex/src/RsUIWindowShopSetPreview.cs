/*
 * Shows a set preview or field image in a pannable, zoomable view: SetPreviewWindow and
 * SetFieldImage move the image back to the centre and show the window, while OnMovePreview and
 * OnScalePreview clamp drags and zooms to the public limits.
 */
using UnityEngine;
using ZenteDex.GameContext;

public class RsUIWindowShopSetPreview : RsUIWindow 
{
	public RsUIUrlImageLoader 	m_UrlLoader;
	public	UIWidget			Widget;
	public	int					SCALE_MIN_VALUE = 1;
	public	int					SCALE_MAX_VALUE = 5;
	public	int					MOVE_RANGE_X_VALUE = 500;
	public	int					MOVE_RANGE_Y_VALUE = 500;
	
	protected override void OnShowBefore()
	{
        base.OnShowBefore();
	}

	protected override void OnShowAfter()
	{
        base.OnShowAfter();
	}
	
	public	void	OnMovePreview(Vector2 delta)
	{
		if (m_UrlLoader != null)
		{
			Vector3 localPos = m_UrlLoader.transform.localPosition;

			float moveValueX = localPos.x + delta.x;
			float moveValueY = localPos.y + delta.y;
			// The pan limit grows with zoom, using the X scale truncated to an int: at scale 2.7
			// the X limit is 500 * 2 = 1000, so a move to 1200 is held at 1000.
			int		LocalScale	= (int)m_UrlLoader.transform.localScale.x;

			if ( Mathf.Abs (moveValueX) > MOVE_RANGE_X_VALUE * LocalScale )
			{
				moveValueX	= moveValueX > 0 ? MOVE_RANGE_X_VALUE * LocalScale : -MOVE_RANGE_X_VALUE * LocalScale;
			}

			if ( Mathf.Abs (moveValueY) > MOVE_RANGE_Y_VALUE * LocalScale )
			{
				moveValueY	= moveValueY > 0 ? MOVE_RANGE_Y_VALUE * LocalScale : -MOVE_RANGE_Y_VALUE * LocalScale;
			}
			
			m_UrlLoader.transform.localPosition = new Vector3( moveValueX, moveValueY, 1);
		}
	}

	public	void	OnScalePreview(float delta)
	{
		if (m_UrlLoader != null)
		{
			Vector3 localScale = m_UrlLoader.transform.localScale;
			
			// Each axis is clamped separately to SCALE_MIN_VALUE through SCALE_MAX_VALUE; e.g. 4.5
			// plus a delta of 1 becomes 5.
			localScale.x = Mathf.Max ( (float)SCALE_MIN_VALUE, localScale.x + delta );
			localScale.x = Mathf.Min ( (float)SCALE_MAX_VALUE, localScale.x );
			localScale.y = Mathf.Max ( (float)SCALE_MIN_VALUE, localScale.y + delta );
			localScale.y = Mathf.Min ( (float)SCALE_MAX_VALUE, localScale.y );
			
			m_UrlLoader.transform.localScale = new Vector3( localScale.x, localScale.y, 1);
		}	
	}

	public	void	SetPreviewWindow(string PreviewResUrlName)
	{
		string url = PreviewResUrlName;
		if (m_UrlLoader != null)
		{
			m_UrlLoader.transform.localPosition = Vector3.zero;

			RsUtil.SetProfileImage( url,m_UrlLoader );
		}

		ShowWindow();
	}	

	public	void	SetFieldImage( Texture2D texture )
	{
		// Keeps the widget width and sets the height from the texture's aspect ratio: width 400
		// with an 800x600 texture gives 300.
		float height	= Widget.width / (float)texture.width * texture.height;
		Widget.height	= (int)height;

		m_UrlLoader.m_UITexture.mainTexture = texture;
		m_UrlLoader.transform.localPosition = Vector3.zero;
		ShowWindow();
	}

	//닫기 req(EventTrigger에서 왔다갔다하다보니 호출뒀다 안됐다 합니다.)
	public	void	CloseShopSetPreviewWindow()
	{
		if ( IsShowWindow )
		{
			CloseWindow();
		}
	}
}
