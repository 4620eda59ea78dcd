using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using GalraLin.Internal;
using GalraLin.Common;
using GalraLin.SDK;

namespace LorraVio.SDK
{
	public class NZPromotionUI
	{
		[ResponseId("deepLinkUrl")]
		public static void ShowStartingPromotionPopups(Action<NZResult, string> callback)
		{
			NZPromotion.LoadPromotions(NZPromotion.NZPromotionType.Starting, (result, promotions) =>
			{
				// A failed load is reported the same way as an empty list: 200 and an empty
				// string, with no popup.
				if(result.isSuccess && promotions.Count > 0)
				{
					var go = new GameObject("UI");
					var ui = go.AddComponent<StartingPromotionsUI>();
					ui.promotions = promotions;
					ui.callback = () =>
					{
						callback(new NZResult(200), "");
					};
				}
				else
				{
					callback(new NZResult(200), "");
				}
			});
		}

		[ResponseId("deepLinkUrl")]
		public static void ShowEndingPromotionPopup(Action<NZResult, string> callback)
		{
			NZCore.instance.asyncManager.RunAsync(() =>
			{
				var go = new GameObject("UI");
				var ui = go.AddComponent<EndingPromotionsUI>();
				ui.callback = () =>
				{
					callback(new NZResult(200), "");
				};

				// The popup already exists before this load. If the load fails, it stays up with
				// only the text at the 50-pixel height.
				NZPromotion.LoadEndingPromotion((result, promotion) =>
				{
					if(result.isSuccess && promotion != null)
					{
						ui.SetPromotion(promotion);
					}
					else
					{
						NZDebug.Verbose("Canoot show ending promotion image.");
					}
				});
			});
		}

		class StartingPromotionsUI : MonoBehaviour
		{
			public Action callback { get; set; }
			Vector2 scroll { get; set; }

			public List<NZPromotion> promotions { get; set; }
			Texture2D image { get; set; }
			int cursor { get; set; }

			/// <summary>
			/// The caller creates this component only when the list has at least one entry, so
			/// promotions[0] is present here.
			/// </summary>
			void Start()
			{
				cursor = 0;
				LoadNext();
			}

			void LoadNext()
			{
				// The image is cleared so that the previous promotion's picture is not drawn while
				// the next one downloads; OnGUI drops back to the 50-pixel height meanwhile.
				image = null;

				var promotion = promotions[cursor];
				StartCoroutine(LoadImage(promotion.landscapeImageUrl));

				if(promotion.applyType == NZPromotion.NZPromotionApplyType.Show)
				{
					// Promotions of type Show are applied once when shown; the apply result is
					// discarded.
					promotion.Apply(_ => {});
				}
			}

			void Close()
			{
				callback();
				UnityEngine.GameObject.Destroy(gameObject);
			}

			IEnumerator LoadImage(string url)
			{
				WWW www = new WWW(url);
				yield return www;
				if(www.error == null)
				{
					image = www.texture;
				}
			}

			void OnGUI()
			{
				// Example: with an image on an 800-pixel screen, height is 230 and y = 400 - 115 =
				// 285.
				int height = image == null ? 50 : 230;

				int y = Screen.height / 2 - height / 2;

				GUI.Box(new Rect(10, y, Screen.width - 20, height), "");
				GUILayout.BeginArea(new Rect(20, y, Screen.width - 40, height));

				if(image != null)
				{
					GUI.DrawTexture(new Rect(0, 10, Screen.width - 30, 180), image);
					GUILayout.Space(200);
				}

				GUILayout.BeginHorizontal();
				if (GUILayout.Button("OK"))
				{
					// Example: with 3 promotions, the cursor goes 0→1 and 1→2 calling LoadNext,
					// then 2→3 equals Count and closes.
					this.cursor++;
					if(promotions.Count == this.cursor)
					{
						Close();
					}
					else
					{
						LoadNext();
					}
				}
				GUILayout.EndHorizontal();

				GUILayout.EndArea();
			}
		}

		class EndingPromotionsUI : MonoBehaviour
		{
			public Action callback { get; set; }
			Vector2 scroll { get; set; }
			Texture2D image { get; set; }

			public void SetPromotion(NZPromotion promotion)
			{
				StartCoroutine(LoadImage(promotion.landscapeImageUrl));
			}

			IEnumerator LoadImage(string url)
			{
				WWW www = new WWW(url);
				yield return www;
				if(www.error == null)
				{
					image = www.texture;
				}
			}

			void OnGUI()
			{
				// This is 250 instead of 230 because the question label sits above the image,
				// which is drawn at y = 30.
				int height = image == null ? 50 : 250;

				int y = Screen.height / 2 - height / 2;

				GUI.Box(new Rect(10, y, Screen.width - 20, height), "");
				GUILayout.BeginArea(new Rect(20, y, Screen.width - 40, height));

				GUILayout.Label("Do you want to quit the game?");

				if(image != null)
				{
					GUI.DrawTexture(new Rect(0, 30, Screen.width - 30, 180), image);
					GUILayout.Space(200);
				}

				GUILayout.BeginHorizontal();
				if (GUILayout.Button("OK"))
				{
					// The callback runs before the object is destroyed and before quitting. In the
					// editor, Debug.Break pauses play instead of quitting.
					callback();
					UnityEngine.GameObject.Destroy(gameObject);
					if (Application.isEditor)
					{
						Debug.Break();
					}
					else
					{
						Application.Quit();
					}
				}
				if (GUILayout.Button("Cancel"))
				{
					callback();
					UnityEngine.GameObject.Destroy(gameObject);
				}
				GUILayout.EndHorizontal();

				GUILayout.EndArea();
			}
		}
	}
}
