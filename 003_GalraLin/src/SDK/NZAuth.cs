using System;

using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
#if ZN_CODE_GEN_PUBLIC
	/// <summary>
	/// 게임이 인증 정보를 관리하기 위한 클래스.
	/// </summary>
#endif
	public sealed class NZAuth
	{
#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// 사용자의 인증 정보. 지난번에 인증했던 정보를 가져온다.
		/// </summary>
#endif
		public static NZAccount account
		{
			get
			{
				return NZCore.instance.account;
			}
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// 사용자의 인증 정보. 지난번에 인증했던 정보를 가져온다.
		/// </summary>
#endif
		public static NZAccount idpAccount
		{
			get
			{
				return NZCore.instance.account;
			}
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// 현재 인증한 후 서버로부터 받은 토큰 정보
		/// </summary>
#endif
		public static string accessToken
		{
			get
			{
				if (NZCore.instance.authData != null)
				{
					return NZCore.instance.authData.valrinorAccessToken;
				}

				return null;
			}
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// 인증된 계정 정보를 가져온다.
		/// </summary>
		/// 
		/// <seealso cref="NZAuth.Authorize"/>
		/// <seealso cref="NZCloudStorage.CreateRecord()"/>
		/// <seealso cref="NZCloudStorage.RetrieveRecord()"/>
		/// <seealso cref="NZCloudStorage.UpdateRecord()"/>
		/// <seealso cref="NZCloudStorage.RemoveRecord()"/>
#endif
		public static string valrinorAccessToken
		{
			get
			{
				if (NZCore.instance.authData != null)
				{
					return NZCore.instance.authData.valrinorAccessToken;
				}

				return null;
			}
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// 로그인 되었는지 확인.
		/// </summary>
		/// <returns>로그인 상태인 경우 true, 로그아웃 상태인경우 false.</returns>
#endif
		[ResponseId("isAuthorized")]
		public static bool isAuthorized
		{
			get
			{
				return NZCore.instance.isAuthorized;
			}
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// Idp code를 이용한 로그인. 로그인 상태에서 다른 로그인을 진행할 경우, 기존 로그아웃을 먼저 수행한 후 진행.
		/// </summary>
		/// 
		/// <param name="idpCode">로그인할 방식에 대한 IDP code.<see cref="NZAccount.NZIdpCode"/></param>
		/// <param name="callback"><see cref="NZResult" />를 받기 위한 callback.</param>
#endif
		public static void Login(string idpCode, Action<NZResult> callback)
		{
			if (NZCore.instance.AssertCallback(!String.IsNullOrEmpty(idpCode), new NZResult(9999, "Not supported idp code"), callback))
			{
				return;
			}

			NZDeviceAuth.Login((bool isLogin, string userId, string accessToken) =>
			{
				if (isLogin)
				{
					NZAccount account = NZAccount.CreateDeviceAccount(userId, accessToken);
					NZAuth.Authorize(account, callback);
				}
				else
				{
					NZDebug.Error("Device Login Fail.");
					if (callback != null)
					{
						callback(new NZResult(4010, "Device login fail"));
					}
				}
			});
		}

		/// <summary>
		/// Links an IdP account to the signed-in player (a guest keeps its player under that IdP). On this desktop an
		/// IdP signs in with the device, as Login does, so the device's account is linked under the IdP code given;
		/// the player goes on signing in as before.
		/// </summary>
		public static void Connect(string idpCode, Action<NZResult> callback)
		{
			if (NZCore.instance.AssertCallback(!String.IsNullOrEmpty(idpCode), new NZResult(9999, "Not supported idp code"), callback))
			{
				return;
			}
			if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResult.NZResultCode.NotAuthorized), callback))
			{
				return;
			}

			NZDeviceAuth.Login((bool isLogin, string userId, string accessToken) =>
			{
				if (isLogin)
				{
					NZCore.instance.SendRequest(NZSessionRequest.ConnectRequest(NZCore.instance.authData, idpCode, userId, accessToken), (result, content) =>
					{
						if (callback != null)
						{
							callback(result);
						}
					});
				}
				else if (callback != null)
				{
					callback(new NZResult(4010, "Device login fail"));
				}
			});
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// 인프라스트럭쳐로부터 로그아웃.
		/// </summary>
		/// 
		/// <param name="callback"><see cref="NZResult" />를 받기 위한 callback.</param>
#endif
		public static void Logout(Action<NZResult> callback)
		{
			NZCore.instance.Logout(callback);
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// <see cref="NZAccount" />를 이용한 인증.
		/// </summary>
		/// 
		/// <param name="account"><see cref="NZAccount"/>.</param>
		/// <param name="callback"><see cref="NZResult" />를 받기 위한 callback.</param>
		/// 
		/// <seealso cref="NZAccount.CreateFacebookAccount(System.String, System.String)"/>
		/// <seealso cref="NZAccount.CreateAppleGameCenterAccount(System.String, System.String, System.String, System.String, System.UInt64)"/>
#endif
		public static void Authorize(NZAccount account, Action<NZResult> callback)
		{
			
			NZDebug.Verbose("NZAuth::Authorize : " + account.idpCode + " " + account.userId);

            NZCore.instance.ConnectAndUpdateInfodeskAndLogin(account, null, (NZResult infodeskResult, NZResult loginResult) =>
			{
				if (callback != null)
				{
					callback(infodeskResult.isSuccess ? loginResult : infodeskResult);
				}
			});
		}

		public static void Unauthorize(Action<NZResult> callback)
		{
			NZCore.instance.Logout(callback);
		}

		public static void Unregister(Action<NZResult> callback)
		{
			NZCore.instance.Logout(callback);
		}
	}
}
