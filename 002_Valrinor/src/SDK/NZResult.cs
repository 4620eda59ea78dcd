/*
 * Models a server or client result as a dictionary holding "code" and "description". NZResult<T>
 * adds a typed "content" entry that the SDK's loaders fill through their converters. Only code 200
 * counts as success, and a result without a code reads as 9999 Failure. NZRetain is a separate
 * Unity component that keeps one game object alive across scene loads and removes later
 * duplicates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Valrinor.SDK
{ 
    [System.Serializable]
    public class NZResult : NZObject<string, object>
    {
        public class NZResultCode
        {
            public static readonly int Success = 200;

            public static readonly int BadRequest = 400;                // parameter or server error
            public static readonly int AuthFailure = 401;               // invalid token
            public static readonly int Forbidden = 403;                 // status - ex) game server is not correct
            public static readonly int NotFound = 404;                  // data not found
            public static readonly int NotExistData = 406;              // An NZPlayer of the IdP that has not been linked, An IdP NZPlayer with a mismatch
            /// <summary>
            /// Same value as NotExistData, so a 406 code cannot tell the two cases apart.
            /// </summary>
            public static readonly int AlreadyUsedIDPAccount = 406;     // IdP already linked ot others platformAccount.
            public static readonly int ConflictData = 409;              // constraint failure on the database, ex)not unique.
            public static readonly int InternalError = 500;             // server is busy state.
            public static readonly int ServiceUnavailable = 503;

            public static readonly int NetworkFailure = 1001;           // network status is not good
            public static readonly int ServerTimeout = 2001;
            public static readonly int ServerException = 2002;
            public static readonly int ServerInvalidResponse = 2003;
            public static readonly int ServerConnectionFailed = 2004;

            public static readonly int InitializationFailed = 3000;
            public static readonly int NotInitialized = 3001;
            public static readonly int NotAuthorized = 3002;

            public static readonly int InvalidParameter = 4000;
            public static readonly int ClientException = 4001;
            public static readonly int InvalidState = 4002;
			public static readonly int IdpAuthFailure = 4010;

			public static readonly int UserCanceled = 9001;
			public static readonly int AppTerminate = 9900; //9900/Server IP 불일치
            public static readonly int Failure = 9999;
        }

		/// <summary>
		/// Several names share one value (403, 406, 461, 463, 503), so a code number alone does not
		/// pick a single name from this enum.
		/// </summary>
		public enum _NZResultCode
		{
			Success = 200,

			BadRequest = 400,
			AuthFailure = 401, 
			Forbidden = 403,
			NotFound = 404,
			NotExistData = 406,
			ConflictData = 409,
			InternalError = 500,
			UnderMainternance = 503,

			NetworkFailure = 1001,
			ServerTimeout = 2001,
			ServerConnectionFailed = 2004,

			InitializationFailed = 3000,
			NotInitialized = 3001,
			NotAuthorized = 3002,

			InvalidParameter = 4000,
			ClientException = 4001,
			IdpAuthFailure = 4010,

			UserCanceled = 9001,
			AppTerminate = 9900,
			Failure = 9999,

			PlayerPunishment = 461,
			PromotionNotExist = 406,
			CouponInvalid = 403,
			CouponUsed = 460,
			CouponSoldout = 461,
			CouponExpired = 462,
			CouponExceed = 463,
			CouponNotOwner = 464,
			CouponServerError = 503,
			MessageBoxIdNotFound = 463,
		}

        private static readonly string keyCode = "code";
        private static readonly string keyDescription = "description";

        public int code {
            get {
                // A result with no "code" key reads as Failure (9999), so isSuccess is false for
                // it.
                return this.GetValueOrDefault<string, int>(keyCode, NZResultCode.Failure);
            }
            internal set {
                this[keyCode] = value;
            }
        }

        public string description { 
            get {
                return this.GetValueOrDefault<string, string>(keyDescription, null);
            }
            internal set {
                this[keyDescription] = value;
            }
        }

        public bool isSuccess {
            get {
                if (code == NZResultCode.Success)
                    return true;

                return false;
            }
        }

        internal static NZResult Create (int code)
        {
            // The description is just the number as text; for example, Create(4001) gives the
            // description "4001".
            return new NZResult {
                code = code,
                description = code.ToString ()
            };
        }

        internal NZResult ()
        {
        }

        /// <summary>
        /// Writes through the internal setters, which store both values in the wrapped dictionary.
        /// </summary>
        internal NZResult (int code, string description)
        {
            this.code = code;
            this.description = description;
        }

        internal NZResult (Dictionary<string, object> dic) : base(dic)
        {
        }

        public override string ToString ()
        {
            // "\r\n" puts the description on its own line.
            return string.Format ("code : {0} \r\ndescription : {1}", code.ToString (), description);
        }
	}

    [System.Serializable]
    public sealed class NZResult<T> : NZResult
    {
        private static readonly string keyContent = "content";

		public T content {
            get {
                // generic 상의 casting 문제로 enum 처리
                if (typeof(T).IsEnum) {
                    return (T)this[keyContent];
                }

                // Other types fall back to default(T) when the key is absent, for example null for
                // lists and false for bool.
                return this.GetValueOrDefault<string, T>(keyContent, default(T));
            }
            internal set {
                this[keyContent] = value;
            }
        }

        public override string AsJson(bool detailed = true)
        {
            if (detailed)
                return base.AsJson(detailed);

            // Copies the dictionary first so that removing "content" leaves this result unchanged.
            // The copy is serialized as a plain NZResult, so only code, description and any other
            // keys appear.
            var dic = new Dictionary<string, object> (AsDictionary ());
            dic.Remove ("content");
            return new NZResult (dic).AsJson ();
        }
            
        internal NZResult() : base()
        {
        }

        internal NZResult(int code, string description) : base(code, description)
        {
        }

        internal NZResult(Dictionary<string, object> dic) : base(dic)
        {
        }
    }

    /// <summary>
    /// DisallowMultipleComponent stops two NZRetain components on one object, and the Awake check
    /// handles copies on different objects.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class NZRetain : MonoBehaviour 
    {
        void Awake ()
        {
            // Marks this object to survive scene loads before checking for duplicates.
            DontDestroyOnLoad (this.gameObject);

            // The search includes this instance, so more than one result means an NZRetain already
            // exists. In that case the newcomer's whole game object is destroyed and the first one
            // stays.
            var objs = FindObjectsOfType (this.GetType ());
            if (objs.Length > 1) {
				Destroy (this.gameObject);
			}
        }
	 }
}
