/*
 * Turns drag, scroll-wheel and two-finger pinch input into move and scale calls on whichever
 * preview windows are currently showing. Update compares the finger distance with the one from the
 * previous frame and feeds a fixed step into OnScroll, so pinch and wheel input share one path.
 */
using UnityEngine;

/// <summary>
/// Rs UI shop set preview ctrl.
/// </summary>
public class RsUIShopSetPreviewCtrl : MonoBehaviour
{
	/// <summary>
	/// Distance between the first two touches, saved on every frame with two or more touches and
	/// compared against on the next such frame.
	/// </summary>
	private float touchDist;
	private float scrollWheelValue = 0.1f;
	private float scrollWheelFactor = 1f;

	void OnDrag(Vector2 delta)
	{
		if (RsUIMode.WindowShopSetPreview.IsShowWindow)
		{
			RsUIMode.WindowShopSetPreview.OnMovePreview(delta);
		}
		
		if (RsUIMode.WindowTimelineCapturePreview.IsShowWindow)
		{
			RsUIMode.WindowTimelineCapturePreview.OnMovePreview(delta);
		}
	}

	void OnScroll(float delta)
	{
		delta *= scrollWheelFactor;
		
		if (RsUIMode.WindowShopSetPreview.IsShowWindow)
		{
			RsUIMode.WindowShopSetPreview.OnScalePreview(delta);
		}
		
		if (RsUIMode.WindowTimelineCapturePreview.IsShowWindow)
		{
			RsUIMode.WindowTimelineCapturePreview.OnScalePreview(delta);
		}
	}

	void Update()
	{
		if (Input.touchCount > 1)
		{
			float dist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
			
			// Only the direction of the change counts, not its size. For example, a distance going
			// from 120 to 130 calls OnScroll(0.1), and 130 to 125 calls OnScroll(-0.1).
			if (dist > touchDist)
			{
				OnScroll(scrollWheelValue * scrollWheelFactor);
			}
			else if (dist < touchDist)
			{
				OnScroll(-scrollWheelValue * scrollWheelFactor);
			}
			touchDist = dist;
		}
	}
}
