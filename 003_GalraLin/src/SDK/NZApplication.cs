using System;
using System.Collections.Generic;

using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
#if ZN_CODE_GEN_PUBLIC
	/// <summary>
	/// Zinny에 애플리케이션을 등록하는 클래스.
	/// </summary>
#endif
	public sealed class NZApplication
	{
		private static bool initialized { get; set; }

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// SDK의 버전.
		/// </summary>
#endif
		public static string sdkVersion
		{
			get
			{
				return NZUnity.sdkVersion;
			}
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// Zinny에 등록될 application의 정보를 포함하는 <see cref="NZConfiguration"/>.
		/// </summary>
#endif
		public static NZConfiguration configuration
		{
			get
			{
				return NZCore.instance.configuration;
			}
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// 서버로 인증 등의 절차를 시작한다.
		/// </summary>
		/// 
		/// <param name="callback"><see cref="NZResult" />를 받기 위한 callback. @res <see cref="NZResult" />를 받을 수 있다. @res isAuthorized 셋/파티 인증이 되었는지 bool값이 넘어온다.</param>
#endif
		[ResponseId("isAuthorized")]
		public static void Start(Action<NZResult, bool> callback)
		{
			NZCore.instance.Start(
				(NZResult result, bool isAuthorized) => {

					if (result.isSuccess && NZInfodesk.currentInfodesk.notices.Count > 0)
					{
						callback(result, isAuthorized);
					}
					else
					{
						callback(result, isAuthorized);
					}
				}
			);
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// (asynchronous) Application을 resume한다.
		/// </summary>
		/// 
		/// <param name="callback"><see cref="NZResult" />를 받기 위한 callback.</param>
#endif
		public static void Resume(Action<NZResult> callback)
		{
			NZCore.instance.Resume(callback);
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// application을 pause한다.
		/// </summary>
#endif
		public static void Pause()
		{
			NZCore.instance.CloseSession(false);
		}

#if ZN_CODE_GEN_PUBLIC
		/// <summary>
		/// 인프라스트럭쳐 설정을 오버라이드한다.
		/// </summary>
#endif
		public static void SetConfiguration(Dictionary<string, object> configuration)
		{
			NZDebug.Verbose("SetConfiguration");
			NZDebug.Verbose(NZJson.ObjectToJson(configuration));
			NZCore.instance.configuration.Override(configuration);
		}
	}
}
