/*
 * Defines the result object passed to callbacks in this code, the raw session request entry point,
 * online push listener registration and an attribute that tags members with an identifier.
 * NZResult keeps its code and description in its own dictionary, so locally built results and
 * results built from server data are read the same way. NZSession hands requests to
 * NZCore.instance.SendRequest. It also keeps a map from each caller listener to the adapter
 * delegate registered with the session connection, so that adapter can be found again for removal.
 */
using System;
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
    [Serializable]
    public class NZResult : NZObject<string, object>
    {
        static readonly string keyCode = "code";
        static readonly string keyDescription = "description";

        public int code
        {
            // Failure (9999) is the default passed here, so it is what a result without a "code"
            // entry is meant to read as; the parameterless constructor creates such a result.
            get { return this.GetValueOrDefault(keyCode, (int)NZResultCode.Failure); }
            internal set { this[keyCode] = value; }
        }
        public string description
        {
            get { return this.GetValueOrDefault<string, string>(keyDescription, null); }
            internal set { this[keyDescription] = value; }
        }

        public bool isSuccess
        {
            get
            {
                // Only 200 counts as success; any other code, such as 201, is treated as a
                // failure.
                if( code == NZResultCode.Success )
                {
                    return true;
                }
                
                return false;
            }
        }

        public NZResult() { }

        internal NZResult(Dictionary<string, object> dic) : base(dic) { }

        /// <summary>
        /// The description is stored exactly as given, null included; the one-argument constructor
        /// fills it from GetDefaultDescription instead.
        /// </summary>
        public NZResult( int code, string description )
        {
            this.code = code;
            this.description = description;
        }

        public NZResult( int code )
        {
            this.code = code;
            this.description = GetDefaultDescription( code );
        }

        public override string ToString()
        {
            // For new NZResult(200) this yields {"code":200,description:"Success"}.
            return "{" + string.Format( "\"code\":{0},description:\"{1}\"", code, description ) + "}";
        }

        /// <summary>
        /// Several named codes share a value, so a code maps to one text whatever name built it.
        /// ServiceUnavailable and UnderMainternance are both 503 and give "Service unavailable",
        /// and CouponInvalid (403) gives "Request is forbidden". Codes without a case, such as
        /// InvalidParameter (4000) or CouponUsed (460), give "Unknown error".
        /// </summary>
        string GetDefaultDescription( int code )
        {
            switch( code )
            {
            case NZResultCode.Success:                          return "Success";
            case NZResultCode.BadRequest:                       return "Invalid request";
            case NZResultCode.AuthFailure:                      return "Failed to authenticate";
            case NZResultCode.Forbidden:                        return "Request is forbidden";
            case NZResultCode.NotFound:                         return "Not found";
            case NZResultCode.NotExistData:                     return "Data is not exist";
            case NZResultCode.ConflictData:                     return "Data has conflicted";
            case NZResultCode.InternalError:                    return "System fault";
            case NZResultCode.ServiceUnavailable:               return "Service unavailable";
            case NZResultCode.NetworkFailure:                   return "Network connection fault";
            case NZResultCode.ServerTimeout:                    return "Time out";
            case NZResultCode.ServerException:                  return "An exception has raised in network operation";
            case NZResultCode.ServerInvalidResponse:            return "Invalid network protocol";
            case NZResultCode.InitializationFailed:             return "Initialization failed";
            case NZResultCode.NotInitialized:                   return "Not initialized";
            case NZResultCode.NotAuthorized:                    return "Not authorized";
            case NZResultCode.ClientException:                  return "An exception has raised in client operation";
            case NZResultCode.IdpAuthFailure:                   return "IDP Authorization failed";
            case NZResultCode.UserCanceled:                     return "User canceled operation";
            case NZResultCode.AppTerminate:                     return "App terminated";
            default:                                            return "Unknown error";
            }
        }

        /// <summary>
        /// These are plain int constants, so the API-specific codes below reuse general values.
        /// PromotionNotExist equals NotExistData (406), PlayerPunishment equals CouponSoldout (461)
        /// and MessageBoxIdNotFound equals CouponExceed (463), so a bare code cannot tell these
        /// names apart.
        /// </summary>
        public class NZResultCode
        {
            public const int Success = 200;
            public const int BadRequest = 400;
            public const int AuthFailure = 401;
            public const int Forbidden = 403;
            public const int NotFound = 404;
            public const int NotExistData = 406;
            public const int ConflictData = 409;
            public const int InternalError = 500;
            public const int UnderMainternance = 503;
            public const int ServiceUnavailable = 503;
            public const int NetworkFailure = 1001;
            public const int ServerTimeout = 2001;
            public const int ServerException = 2002;
            public const int ServerInvalidResponse = 2003;
            public const int InitializationFailed = 3000;
            public const int NotInitialized = 3001;
            public const int NotAuthorized = 3002;
            public const int InvalidParameter = 4000;
            public const int ClientException = 4001;
            public const int IdpAuthFailure = 4010;
            public const int UserCanceled = 9001;
            public const int AppTerminate = 9900;
            public const int Failure = 9999;

            // PunishmentAPI
            public const int PlayerPunishment = 461;

            // PromotionsAPI
            public const int PromotionNotExist = 406;

            // CouponAPI
            public const int CouponInvalid = 403;
            public const int CouponUsed = 460;
            public const int CouponSoldout = 461;
            public const int CouponExpired = 462;
            public const int CouponExceed = 463;
            public const int CouponNotOwner = 464;
            public const int CouponServerError = 503;

            // MessageBoxAPI
            public const int MessageBoxIdNotFound = 463;
        }

        /// <summary>
        /// Names the mailbox and player calls use for codes of NZResultCode.
        /// </summary>
        public class ResultCode
        {
            public const int SDKNeedAccount = NZResultCode.NotAuthorized;
            public const int SDKArgumentException = NZResultCode.InvalidParameter;
            public const int OtherReason = NZResultCode.ClientException;
        }
    }

    public sealed class NZSession
    {
        //## 기본 호출 부에 대한 것
        [ResponseId("response")]
        public static void Request( string uri, Dictionary<string,object> header, Dictionary<string,object> body, long timeOut, Action<NZResult, Dictionary<string,object>> callback )
        {
            // check arguments
            if( NZCore.instance.AssertCallback( !string.IsNullOrEmpty( uri ), new NZResult(NZResult.NZResultCode.InvalidParameter, "request is null") , (Dictionary<string, object>)null, callback ) )
            {
                return;
            }
            
            // Reaching here means the uri was non-empty. Header and body go to NZSessionRequest as
            // given, and the caller's callback goes straight to SendRequest, so the raw response
            // dictionary reaches the caller unparsed.
            var request = new NZSessionRequest(uri, header, body);
            NZCore.instance.SendRequest(request, callback);
        }

        /// <summary>
        /// Stays null until the first registration. The stored adapter is needed for removal,
        /// because a newly created lambda would be a different delegate instance that
        /// RemoveOnlinePushListener could not match.
        /// </summary>
        static Dictionary< Action<Dictionary<string, object>>, Action<string, Dictionary<string,object>> > listenerPair { get; set; }

        public static void RegisterOnlinePushListener( Action<Dictionary<string, object>> listener )
        {
            if(listenerPair == null)
            {
                listenerPair = new Dictionary<Action<Dictionary<string, object>>, Action<string, Dictionary<string, object>>>();
            }
            
            // The adapter drops the uri the connection supplies and forwards only the message.
            Action<string, Dictionary<string, object>> pair = (uri, message) =>
                {
                    listener(message);
                };
            listenerPair[listener] = pair;
            
            NZCore.instance.sessionConnection.AddOnlinePushListener(pair);
        }

        public static void UnregisterOnlinPushListener( Action<Dictionary<string, object>> listener )
        {
            // The listener must have been registered first. The indexer throws
            // KeyNotFoundException for an unknown listener, and if nothing was ever registered
            // listenerPair is still null.
            Action<string, Dictionary<string, object>> pair = listenerPair[listener];
            NZCore.instance.sessionConnection.RemoveOnlinePushListener(pair);
        }
    }

    /// <summary>
    /// Holds one identifier string set by the constructor; some ids in this code match the content
    /// keys the tagged method reads, such as "promotions" and "promotion".
    /// </summary>
    public class ResponseIdAttribute : Attribute
    {
        public ResponseIdAttribute(string id)
        {
            this.id = id;
        }

        public string id { get; set; }
    }
}
