using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Valrinor.Base;
using Valrinor.SDK.Internal;
using Valrinor.SDK.Internal.IDP;
using Valrinor.SDK.Editor;
using Valrinor.SDK.Mock;

namespace Valrinor.SDK
{
	using Dict = Dictionary<string, object>;
	/**
	 * @brief A controller to manage the game app, it initializes SDK and resumes/pauses the app.
	 */
	[DisallowMultipleComponent]
	[RequireComponent(typeof(NZRetain))]
	public sealed class NZApplication : MonoBehaviour
	{
		/// <summary>
		/// Shared by every NZApplication instance. It is created once in OnEnable and pumps actions
		/// that must run on the main thread.
		/// </summary>
		internal static NZAsyncManager asyncManager;

		// Singleton NZSdk instance
		private static NZApplication instance;

		/**
		 * @brief SDK version
		 * 
		 * version info (M.m.bbbbbb)
		 * 	@param M	Major version		:Update when the API is changed (and the installation is required)
		 * 	@param m	Minor Version 		:Update when a function is added (dynamic load possible)
		 * 	@param bbbbbb Build Number		:Update when the internal change
		 * 				(major ver and minor ver are separated as a major version number when the update exceeds 999,999 times.)
		 */
		public static string sdkVersion
		{
			get
			{
				// The request builder returns null, so no parameters are sent. The reply must
				// contain "sdkVersion".
				return InterfaceBroker.Request("Valrinor://Application.getSdkVersion",
					() => null,
					(code, description, contents) => (string)contents["sdkVersion"])
					.Acquire().content;
			}
		}
		// Used to control initialization
		private static bool initialized { get; set; }

		/**
		 * @brief Gets the SDK configure
		 * 
		 * @return 
		 * @retval NZResultCode		Result of resuming sdk
		 * @retval NZConfiguration	configuration
		 */
		public static NZConfiguration configuration
		{
			get
			{
				return InterfaceBroker.Request("Valrinor://Application.getConfiguration",
					() => null,
					(code, description, contents) =>
					{
						var data = (Dict)contents["configuration"];
						return new NZConfiguration(data);
					}).Acquire().content;
			}
		}

		/// <summary>
		/// Editor-only simulation. Each preset maps a "uri" to a canned "response" for TestEnv. A
		/// missing file or key throws.
		/// </summary>
		private void LoadPresets()
		{
			if(NZSharedData.instance.useSimulation == false)
			{
				return;
			}

			NZDebug.Verbose("[Claim Lock]");
			string json = File.ReadAllText("Assets/Valrinor/Editor/ValrinorPresets.json");
			Dictionary<string, string>[] presets;
			presets = NZJson.JsonToObject<Dictionary<string, string>[]>(json);
			NZDebug.Verbose(json);
			foreach (var preset in presets)
			{
				TestEnv.DefineResponse(preset["uri"], preset["response"]);
			}
			NZDebug.Verbose("[Unclaim Lock]");
		}
		private void Awake()
		{
			NZDebug.Verbose("NZApplication::Awake");

			// The static flag guards against running the setup twice. A second NZApplication,
			// including one made by CreateNZSdkObject, skips everything below.
			if (!initialized)
			{
				initialized = true;
				instance = this;

				NZMock.Initialize();
				#region 19.06.14 传输未处理的崩溃信息
				// Uses the threaded callback, so it can fire off the main thread. Only
				// LogType.Exception entries are forwarded as crash logs.
				Application.RegisterLogCallbackThreaded((condition, stackTrace, type) =>
				{
					if (type == LogType.Exception)
					{
						NZDebug.Debug("UnhandledException : " + condition);
						var logType = "unityClientCrash";
						var freeText = "";
						var uid = "";
						var param = new Dictionary<string, object>
						{
							{"exception", condition },
							{"trace", stackTrace }
						};
						NZLogBucket.WriteBasicLog(logType, freeText, uid, param);
					}
				});

				#endregion

				NZSharedData.LoadSharedData(true);
				// This only logs. Execution continues, and the switch below dereferences instance
				// and will throw if it is null.
				if (NZSharedData.instance == null)
				{
					NZDebug.Error("NZSharedData -> null");
				}

				// Log level must be set before InterfaceBroker and the ID providers start, so
				// their start-up logging follows the configured detail. Any other enum value keeps
				// the current level.
				switch (NZSharedData.instance.configuration.debugLevel)
				{
				case NZConfiguration.NZDebugLevel.Verbose: NZDebug.logLevel = NZDebug.LogLevel.VERBOSE; break;
				case NZConfiguration.NZDebugLevel.Debug: NZDebug.logLevel = NZDebug.LogLevel.DEBUG; break;
				case NZConfiguration.NZDebugLevel.Error: NZDebug.logLevel = NZDebug.LogLevel.ERROR; break;
				case NZConfiguration.NZDebugLevel.None: NZDebug.logLevel = NZDebug.LogLevel.NONE; break;
				}
				NZDebug.Debug("ValrinorSDK::DebugLevel -> " + NZDebug.logLevel.ToString());

				InterfaceBroker.Initialize();

				IntegratedIDProvider.Initialize();

				NZDebug.Verbose("Start SDK");
				// Presets are only loaded in the Windows or macOS editor, and LoadPresets also
				// requires useSimulation.
				if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
				{
					NZDebug.Verbose("Simulation mode");
					LoadPresets();
				}
			}
		}

		private void OnEnable()
		{
			// The thread id is captured only on the first enable. OnEnable runs on the main
			// thread, so this records the main thread id.
			if (asyncManager == null)
			{
				asyncManager = new NZAsyncManager();
				NZAsyncManager.mainThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
			}

			// Starts a new coroutine on every enable, even when the manager already exists.
			StartCoroutine(asyncManager.MainThreadActionCoroutine());
			NZDebug.Verbose("NZSdk::OnEnable");
		}

		private void OnDisable()
		{
			NZDebug.Error("Error - NZSdk object disabled.");
		}

		private void OnApplicationQuit()
		{
			NZDebug.Verbose("OnApplicationQuit");
			asyncManager.OnDisable();
		}

		// Used for conveniency. It creates an NZSdk game object in the hierarchy. 
		// This method is not used for Prefab usage. 
		// Instead, use the NZSdk Prefab for actual usage.
		internal static void CreateNZSdkObject()
		{
			// Listeners are unregistered before the existence check, so they are cleared even when
			// the object is already there.
			NZGameServer.UnregisterGameServerMessageListeners();
			NZGameServer.UnregisterConnectionListeners();

			NZSession.UnregisterOnlinePushListeners();

			if (FindObjectOfType<NZApplication>() != null) { return; }
			var sdkObject = new GameObject("NZSdk");
			var sdk = sdkObject.AddComponent<NZApplication>();
			// Awake is called explicitly. The initialized flag makes sure a second run does
			// nothing.
			sdk.Awake();
		}

		/**
		 * @brief Initialize the sdk.
		 * 	This must be called before using sdk any functions. Typically it's called in the app's Awake function.
		 */
		public static void Initialize()
		{
			CreateNZSdkObject();
			InterfaceBroker.Request("Valrinor://Application.initialize", () => null);
		}

		private static NZResult<bool> Start()
		{
			return InterfaceBroker.Request("Valrinor://Application.start",
				() => null,
				delegate (int code, string description, Dict contents)
				{
					// Test mode forces verbose logging whatever the result code is.
					if (contents.ContainsKey("isTestMode") && (bool)contents["isTestMode"])
					{
						NZDebug.logLevel = NZDebug.LogLevel.VERBOSE;
						NZDebug.Warning("isTestMode -> True");
					}
					if (code == NZResult.NZResultCode.Success)
					{
						var sdkAuthorized = (bool)contents["isAuthorized"];
						var idp = NZAuth.idpAccount;
						var lastIdpCode = PlayerPrefs.GetString("NZ_LastIdpCode", null);
						NZDebug.Verbose("isAuthorized : " + sdkAuthorized + " / idpAccountIsNull : " + (idp == null));
						if (lastIdpCode == null)
						{
							NZDebug.Verbose("NZLastIdpCode -> null.");
						}
						else
						{
							NZDebug.Verbose("NZLastIdpCode -> |" + lastIdpCode + "|");
						}
						// An empty stored code with no IDP account means signed out. A null code,
						// meaning the key was never set, falls through to the checks below.
						if (lastIdpCode == "" && idp == null) { return false; }

						// For an integrated provider, the stored Unity-side account is
						// re-authorized and its result overrides isAuthorized. Example: a stored
						// code that fails with NotAuthorized resets the account and returns false.
						if (lastIdpCode != null && IntegratedIDProvider.IsIntegrated(lastIdpCode))
						{
							NZAuth.unityAccount = IntegratedIDProvider.Create(lastIdpCode);
							if (NZAuth.unityAccount != null && NZAuth.unityAccount.isAuthorized)
							{
								var nativeToken = new Dict
								{
									{ "idpCode",     NZAuth.unityAccount.idpCode },
									{ "accessToken", NZAuth.unityAccount.accessToken },
									{ "userId",      NZAuth.unityAccount.userId },
								};
								var account = new NZIdpAccount(nativeToken);
								var authAccount = NZAuth.Authorize(account);
								if (authAccount.isSuccess)
								{
									return true;
								}
								else
								{
									NZDebug.Verbose("NZApplication::Start - Authorize failed (" + authAccount.code + ")");
									if (authAccount.code == NZResult.NZResultCode.NotAuthorized)
									{
										NZAuth.ResetUnityAccount();
									}
									return false;
								}
							}
							else
							{
								NZDebug.Verbose("NZApplication::Start - unityAccount not authorized");
								return false;
							}
						}
						return sdkAuthorized;
					}
					return false;
				}).Acquire();
		}
		/**
		 * @brief Requests the startup of SDK.
		 * 	Requested when the game app is started for the first time or becomes 'Active' state (started from the background).
		 * @code
		 * 	NZResult ret = NZApplication.Start(out bool tokenValid);
		 * 
		 * 	if(ret.result == NZResult.NZResultCode.NotAuthorized)
		 * 	{
		 * 		(Move to login process - tokenValid)
		 * 	}
		 * @endcode
		 * 
		 * @param tokenValid SDK Authorization token is verified (IDP authentication token is not included)
		 * @return 
		 * @retval NZResult 		result of resume state
		 * @retval tokenValid 		Authorization validation
		 */
		public static NZResult Start(out bool isAuthorized)
		{
			// Makes sure the component exists before the blocking request, so replies have a
			// receiver.
			CreateNZSdkObject();
			var ret = Start();
			isAuthorized = ret.content;
			return ret;
		}
		/**
		 * @brief Kick off async start then the callback is provided with an `Error` object or `null`.
		 * 
		 * @code
		 * NZApplication.Start((result, isAuthorized) =>
		 * {
		 * 	if (result.code == NZResult.NZResultCode.NotAuthorized)
		 * 	{
		 * 		(Move to login process - tokenValid);
		 * 	}
		 * });
		 * @endcode
		 * 
		 * @param callback 		Verification that the SDK token is valid is called. (IDP certification token is not included)
		 */
		public static void Start(Action<NZResult<bool>> callback)
		{
			CreateNZSdkObject();
			Async.RunAsync(() => Start(), callback);
		}

		public static void Start(Action<NZResult, bool> callback)
		{
			CreateNZSdkObject();
			Async.RunAsync(() => Start(), callback);
		}

		// _Resume uses unity account if authorized because native token is outdated when resumed from background
		// 1. refresh account
		// 2. _Resume
		// - success: authorized
		// - failure: NotAuthorized -> brings login flow
		// 			: else
		//				-> unauthorizeIDP
		//				   -> unauthorize
		//				   -> brings login flow
		private static Future<NZResult> _Resume(Action<NZResult> callback)
		{
			// With a Unity-side account, the account is refreshed first and resume is sent with
			// the fresh token. Otherwise a plain resume is sent.
			if (NZAuth.unityAccount != null)
			{
				Future<NZResult> ft = new Future<NZResult>();
				NZAuth.unityAccount.Refresh(delegate (bool isAuthorized)
				{
					if (isAuthorized)
					{
						var nativeToken = new Dict {
							{ "idpCode",     NZAuth.unityAccount.idpCode },
							{ "accessToken", NZAuth.unityAccount.accessToken },
							{ "userId",      NZAuth.unityAccount.userId },
						};
						var account = new NZIdpAccount(nativeToken);
						_Resume(account, delegate (NZResult result)
						{
							if (result.code == NZResult.NZResultCode.NotAuthorized)
							{
								NZAuth.ResetUnityAccount();
							}
							// Here the future is completed before the callback runs. In the
							// unauthorize branch the order is reversed.
							ft.Produce(result);
							if (callback != null) { callback(result); }
						});
					}
					else
					{
						NZAuth.Unauthorize(delegate (NZResult result)
						{
							if (callback != null) { callback(result); }
							ft.Produce(result);
						});
					}
				});
				return ft;
			}
			return InterfaceBroker.RequestAsync("Valrinor://Application.resume",
				() => null,
				onResponse: callback);
		}

		/**
		 * @brief Requests resumption of SDK
		 * 
		 *  Requested when the game app is activated (from the background)
		 * 
		 * @return
		 * @retval NZResultCode		Resumption result
		 */
		public static NZResult Resume()
		{
			return _Resume(null).Acquire();
		}

		/**
		 * @brief Requests resumption of SDK
		 * 
		 *  Requested when the game app is activated (from the background)
		 * 
		 * @param callback		Result value provided as call back
		 */
		public static void Resume(Action<NZResult> callback)
		{
			_Resume(callback);
		}

		private static Future<NZResult> _Resume(NZIdpAccount account, Action<NZResult> callback)
		{
			return InterfaceBroker.RequestAsync("Valrinor://Application.resume",
				()=> new Dict { { "account", account.AsDictionary() } },
				onResponse: callback);
		}

		/**
		 * @brief Requests resumption of SDK
		 * 
		 *  Requested when the game app is activated (from the background)
		 * 	@param account		Authorized result for IDP authentication result (NZIdpAccount)
		 * 
		 * @return
		 * @retval NZResultCode		Resumption result
		 */
		public static NZResult Resume(NZIdpAccount account)
		{
			// Acquire(true) is used here, while the plain Resume() uses Acquire().
			return _Resume(account, null).Acquire(true);
		}

		/**
		 * @brief Requests resumption of SDK
		 * 
		 *  Requested when the game app is activated (from the background)
		 * 	@param account		Authorized result for IDP authentication result (NZIdpAccount)
		 * @param callback		Result value provided as call back
		 */
		public static void Resume(NZIdpAccount account, Action<NZResult> callback)
		{
			_Resume(account, callback);
		}

		private static Future<NZResult> _Pause(Action<NZResult> callback)
		{
			return InterfaceBroker.RequestAsync("Valrinor://Application.pause", () => null,
				onResponse: callback);
		}
		/**
		 * @brief Requests the pause of SDK
		 * 
		 * Requested when the game app transitions to the background
		 * 
		 * @return
		 * @retval NZResultCode		Pause result
		 */
		public static NZResult Pause()
		{
			return _Pause(null).Acquire(true);
		}

		/**
		 * @brief Requests the pause of SDK
		 * 
		 *  Requested when the game app transitions to the background
		 * 
		 * @param callback		Provides the result value as a callback.
		 */
		public static void Pause(Action<NZResult> callback)
		{
			try
			{
				// The pause request's own result is discarded and any exception is swallowed. The
				// callback always gets Success, and a null callback throws.
				_Pause((_) => { });
			}
			catch (Exception) { }
			callback(NZResult.Create(NZResult.NZResultCode.Success));
		}

		/**
		 * @brief Android 권한 요청
		 */
		public static NZResult<bool> RequestPermission(string permission)
		{
			return InterfaceBroker.Request("Valrinor://Application.requestPermission",
				() => new Dict {
					{ "permission", permission }
				},
				(code, description, content) =>
				{
					// Any result code other than Success reports granted as false. The code is
					// still returned in the result.
					if (code == NZResult.NZResultCode.Success)
					{
						return (bool)content["granted"];
					}
					return false;
				}).Acquire();
		}

		public static void RequestPermission(string permission, Action<NZResult<bool>> callback)
		{
			Async.RunAsync(() => RequestPermission(permission), callback);
		}

		/**
		 * @brief Receiving delegate
		 */
		public void OnResponse(string message)
		{
			NZDebug.Verbose("NZSdk::OnResponse : " + message);
			// Both entry points feed the same broker. They are separate methods so that native
			// messages can target either name.
			InterfaceBroker.NotifyResponse(message);
		}
		public void OnResponseV1(string message)
		{

			NZDebug.Verbose("NZSdk::OnResponseV1 : " + message);
			InterfaceBroker.NotifyResponse(message);
		}
	}
}
