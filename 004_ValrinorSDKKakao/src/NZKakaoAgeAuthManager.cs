using System.Collections.Generic;


namespace Valrinor.SDK.Kakao
{
	using Base;
	using Internal;
	using Valrinor.Internal;
	
	/// @~korean
	/// 잠시 Doc로 넘김
	/// 연령인증 관리 클래스
	/// @version 3.7.100
	/// @ingroup kakao
	/// @~english
	/// 잠시 Doc로 넘김
	/// 연령인증 관리 클래스
	/// @version 3.7.100
	/// @ingroup kakao
	/// @~
	public class NZKakaoAgeAuthManager
	{
		
		/// @~korean
		/// 사용자 CI 정보 반환
		/// @return 사용자의 CI정보.
		/// @~english
		/// 사용자 CI 정보 반환
		/// @return 사용자의 CI정보.
		/// @~
		public static string CI
		{
			get
			{
				using (new Logger())
				{
					// Requests the CI through the broker and blocks on Acquire; any result code
					// other than Success yields null rather than throwing.
					return InterfaceBroker.Request<string>("Valrinor://KakaoUserProfile.getCI",
						()=>
						{
							var args = new Dictionary<string, object>();
							return args;
						},
						(code, description, contents)=>{
							if (code == NZResult.NZResultCode.Success) {
								// Casts without a type check, so a missing "ci" key or a
								// non-string value throws instead of returning null.
								return (string)contents["ci"];
							}
							return null;
						}).Acquire().content;
				}
			}
		}

		/// @~korean
		/// 사용자 CheckAgeAuth 시각 반환
		/// @return 마지막으로 CheckAgeAuth 를 호출한 시각.
		/// @~english
		/// 사용자 CheckAgeAuth 시각 반환
		/// @return Return last CheckAgeAuth called time.
		/// @~
		public static string authenticatedAt
		{
			get
			{
				using (new Logger())
				{
					// Same request pattern as CI: empty argument map, synchronous Acquire, null on
					// any failure code.
					return InterfaceBroker.Request<string>("Valrinor://KakaoUserProfile.getAuthenticatedAt", 
						()=>
						{
							var args = new Dictionary<string, object>();
							return args;
						},
						(code, description, contents)=>{
							if (code == NZResult.NZResultCode.Success) {
								return (string)contents["authenticatedAt"];
							}
							return null;
						}).Acquire().content;
				}
			}
		}
		
		/// @~korean
		/// 잠시 doc 으로 넘김
		/// @~english
		/// 잠시 doc 으로 넘김
		/// @~
		public static NZResult<bool> CheckAgeAuth(){
			using(new Logger())
			{
				return InterfaceBroker.Request("Valrinor://KakaoAgeAuthManager.checkAgeAuth",
					()=>
					{
						var args = new Dictionary<string, object>();
						return args;
					}, 
					(code, description, contents) => {
						// False covers both "no need to show" and any failure; callers must
						// inspect the result code to tell them apart.
						return (code == NZResult.NZResultCode.Success && (bool)contents["needToShow"]);
					}).Acquire();
			}
		}
		
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public static void CheckAgeAuth(System.Action<NZResult<bool>> callback){
			// The callback receives the same NZResult the synchronous overload returns; the work
			// runs through Async.RunAsync.
			Async.RunAsync(()=>CheckAgeAuth(), callback);
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public static NZResult CheckAgeAuthOnLogin(){
			using(new Logger())
			{
				// No content parser is passed, so only the result code and description carry
				// meaning.
				return InterfaceBroker.Request("Valrinor://KakaoAgeAuthManager.checkAgeAuthOnLogin",
					()=>
					{
						var args = new Dictionary<string, object>();
						return args;
					}).Acquire();
			}
			
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public static void CheckAgeAuthOnLogin(System.Action<NZResult> callback){
			Async.RunAsync(()=>CheckAgeAuthOnLogin(), callback);
		}

		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public enum NZKakaoAgeAuthStatus : int
		{
			/// @~korean
			/// 잠시 doc로 넘김
			/// @~english
			/// 잠시 Doc로 넘김
			/// 잠시 doc로 넘김
			/// @~
			None,
			/// @~korean
			/// 잠시 doc로 넘김
			/// @~english
			/// 잠시 Doc로 넘김
			/// 잠시 doc로 넘김
			/// @~
			Verified,
			/// @~korean
			/// 잠시 doc로 넘김
			/// @~english
			/// 잠시 Doc로 넘김
			/// 잠시 doc로 넘김
			/// @~
			Expired,
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public static NZResult<NZKakaoAgeAuthStatus> CheckAgeAuthOnPurchase(){
			using(new Logger())
			{
				return InterfaceBroker.Request<NZKakaoAgeAuthStatus>("Valrinor://KakaoAgeAuthManager.checkAgeAuthOnPurchase",
					()=>
					{
						var args = new Dictionary<string, object>();
						return args;
					}, 
					(code, description, content) => {
						if(code == NZResult.NZResultCode.Success)
						{
							// Parsing ignores case, so "verified" and "VERIFIED" both map to
							// Verified; an unknown name makes Enum.Parse throw.
							var status = (NZKakaoAgeAuthStatus)System.Enum.Parse(typeof(NZKakaoAgeAuthStatus), (string)content["ageAuthStatus"], true);
							Base.NZDebug.Verbose("CheckAgeAuthOnPurchase : " + status.ToString());
							return status;
						}
						else
						{
							// Failure maps to None, so None alone does not prove the user is
							// unverified; check the result code.
							return NZKakaoAgeAuthStatus.None;
						}
					}).Acquire();
			}
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public static void CheckAgeAuthOnPurchase(System.Action<NZResult<NZKakaoAgeAuthStatus>> callback){
			Async.RunAsync(()=>CheckAgeAuthOnPurchase(), callback);
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public static NZResult<string> ShowAgeAuthDialog(){
			using(new Logger())
			{
				return InterfaceBroker.Request<string>("Valrinor://KakaoAgeAuthManager.showAgeAuthDialog",
					()=>
					{
						var args = new Dictionary<string, object>();
						return args;
					}, 
					(code, description, contents) => {
						if (code == NZResult.NZResultCode.Success) {
							// On success the dialog result carries the CI string; failure gives
							// null content.
							return (string)contents["ci"];
						}
						return null;
					}).Acquire();
			}
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public static void ShowAgeAuthDialog(System.Action<NZResult<string>> callback){
			Async.RunAsync(()=>ShowAgeAuthDialog(), callback);
		}
	}
}
