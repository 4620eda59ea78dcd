/*
 * Shows a coupon-entry popup, queued through the core async manager. A non-empty code is passed to
 * GalraLin.SDK.NZCoupon.UseCoupon. A successful use reports 200, and Cancel reports 9001.
 */
using UnityEngine;
using System;
using GalraLin.Internal;
using GalraLin.SDK;

namespace LorraVio.SDK
{
	public sealed class NZCoupon
	{
		public static void ShowCouponPopup(Action<NZResult> callback)
		{
			NZCore.instance.asyncManager.RunAsync(() =>
			{
				var go = new GameObject("UI");
				var ui = go.AddComponent<CouponUI>();
				ui.callback = success =>
				{
					// The UI reports a bool, and this maps true to 200 and false to 9001.
					var result = success ? 200 : 9001;
					callback(new NZResult(result));
				};
			});
		}

		private class CouponUI : MonoBehaviour
		{
			public Action<bool> callback { get; set; }
			private string code { get; set; }
			private bool closed;

			public CouponUI()
			{
				this.code = "";
			}

			void Close()
			{
				closed = true;
				UnityEngine.GameObject.Destroy(gameObject);
			}

			void OnGUI()
			{
				const int height = 80;

				int y = Screen.height / 2 - height / 2;

				GUI.Box(new Rect(10, y, Screen.width - 20, height), "");
				GUILayout.BeginArea(new Rect(20, y, Screen.width - 40, height));

				GUILayout.Label("Coupon Code");
				code = GUILayout.TextField(code);

				GUILayout.BeginHorizontal();
				if (GUILayout.Button("OK"))
				{
					if(!string.IsNullOrEmpty(code))
					{
						var thisCode = code;
						// The field is cleared before the request, so pressing OK again does not
						// resend the same code.
						code = "";

						GalraLin.SDK.NZCoupon.UseCoupon(thisCode, (result) =>{
							// The closed check keeps a success that arrives after Cancel from
							// firing the callback a second time. A failed use leaves the popup
							// open for another try.
							if (result.isSuccess && !closed)
							{
								callback(true);
								Close();
							}
						});
					}
				}

				if (GUILayout.Button("Cancel"))
				{
					callback(false);
					Close();
				}
				GUILayout.EndHorizontal();

				GUILayout.EndArea();
			}
		}

	}
}
