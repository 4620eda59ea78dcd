/*
 * Wraps string-keyed dictionaries as read-only Kakao profile and invitation models. Each instance
 * property reads one fixed key through GetValueOrDefault and passes a fixed default: -1 for ids, 0
 * or -1 for counts, null for strings and maps, and false for the block flag. The static accessors
 * on the user profile send a named InterfaceBroker request with an empty parameter dictionary,
 * take the content returned by Acquire(false), and build a value from the response contents only
 * when the result code is Success. Constructors are internal, so callers get these models only
 * from code inside the assembly.
 */
using System;
using System.Collections.Generic;
using Valrinor.Internal;
using Valrinor.SDK.Internal;

namespace Valrinor.SDK.Kakao
{
    public sealed class NZKakaoUserProfile : NZObject<string, object>
    {
        /// <summary>
        /// These key strings must match the keys in the dictionary given to the constructor; a
        /// changed string makes its property return the default instead.
        /// </summary>
        private static readonly string keyId = "id";
        private static readonly string keyUuid = "uuid";
        private static readonly string keyServiceUserId = "serviceUserId";
        private static readonly string keyNickname = "nickname";
        private static readonly string keyProfileImagePath = "profileImagePath";
        private static readonly string keyThumbnailImagePath = "thumbnailImagePath";
        private static readonly string keyRemainingInviteCount = "remainingInviteCount";
        private static readonly string keyRemainingGroupMsgCount = "remainingGroupMsgCount";
        private static readonly string keyProperties = "properties";
        private static readonly string keyMsgBlocked = "msgBlocked";

        /// <summary>
        /// The L suffix makes the default a long, so the inferred value type matches the long
        /// property; an id of -1 here means the key was absent.
        /// </summary>
        public long id => this.GetValueOrDefault(keyId, -1L);

        /// <summary>
        /// The type arguments are explicit because a null default gives the compiler no type to
        /// infer from.
        /// </summary>
        public string uuid => this.GetValueOrDefault<string, string>(keyUuid, null);

        public long serviceUserId => this.GetValueOrDefault(keyServiceUserId, -1L);

        public string nickname => this.GetValueOrDefault<string, string>(keyNickname, null);

        public string profileImagePath => this.GetValueOrDefault<string, string>(keyProfileImagePath, null);

        public string thumbnailImagePath => this.GetValueOrDefault<string, string>(keyThumbnailImagePath, null);

        /// <summary>
        /// The remaining counts default to 0. A missing key therefore looks the same as an
        /// exhausted quota.
        /// </summary>
        public int remainingInviteCount => this.GetValueOrDefault(keyRemainingInviteCount, 0);

        public int remainingGroupMsgCount => this.GetValueOrDefault(keyRemainingGroupMsgCount, 0);

        /// <summary>
        /// The stored value is read as Dictionary&lt;string, string&gt;, and null comes back when
        /// the key is absent.
        /// </summary>
        public Dictionary<string, string> properties =>
            this.GetValueOrDefault<string, Dictionary<string, string>>(keyProperties, null);

        public bool isMsgBlocked => this.GetValueOrDefault(keyMsgBlocked, false);

        internal NZKakaoUserProfile(Dictionary<string, object> dic) : base(dic) { }

        /// <summary>
        /// Each read of this property issues a new bridge request; nothing here caches the result.
        /// </summary>
        public static NZKakaoUserProfile userProfile
        {
            get
            {
                // The using block disposes the Logger when the getter leaves, including through
                // the return inside it.
                using (new Logger())
                {
                    return InterfaceBroker
                        .Request<NZKakaoUserProfile>("Valrinor://KakaoUserProfile.getUserProfile",
                            () => new Dictionary<string, object>(),
                            (code, description, contents) =>
                            {
                                // Only a Success code builds a profile; any other code yields null
                                // content. The explicit cast throws if the userProfile entry is
                                // not a Dictionary<string, object>.
                                if (code == NZResult.NZResultCode.Success)
                                    return new NZKakaoUserProfile((Dictionary<string, object>) contents["userProfile"]);

                                return null;
                            },
                            null)
                        .Acquire(false)
                        .content;
                }
            }
        }

        /// <summary>
        /// Follows the same request pattern as userProfile but returns the raw ci string from the
        /// response contents.
        /// </summary>
        [Obsolete("This API is deprecated since 2.8.0, use NZKakaoAgeAuthManager::CI instead.")]
        public static string CI
        {
            get
            {
                using (new Logger())
                {
                    return InterfaceBroker
                        .Request<string>("Valrinor://KakaoUserProfile.getCI",
                            () => new Dictionary<string, object>(),
                            (code, description, contents) =>
                            {
                                // On success the ci entry is cast to string, so a non-string value
                                // throws; every other code returns null.
                                if (code == NZResult.NZResultCode.Success)
                                    return (string) contents["ci"];

                                return null;
                            },
                            null)
                        .Acquire(false)
                        .content;
                }
            }
        }

        /// <summary>
        /// Follows the same request pattern and returns the authenticatedAt entry as an unparsed
        /// string.
        /// </summary>
        [Obsolete("This API is deprecated since 2.8.0, use NZKakaoAgeAuthManager::authenticatedAt instead.")]
        public static string authenticatedAt
        {
            get
            {
                using (new Logger())
                {
                    return InterfaceBroker
                        .Request<string>("Valrinor://KakaoUserProfile.getAuthenticatedAt",
                            () => new Dictionary<string, object>(),
                            (code, description, contents) =>
                            {
                                // On Success the value is returned as the string it arrives as;
                                // every other code gives null.
                                if (code == NZResult.NZResultCode.Success)
                                    return (string) contents["authenticatedAt"];

                                return null;
                            },
                            null)
                        .Acquire(false)
                        .content;
                }
            }
        }
    }

    /// <summary>
    /// Holds four string fields, each null when its key is missing.
    /// </summary>
    public sealed class NZKakaoTalkProfile : NZObject<string, object>
    {
        private static readonly string keyNickname = "nickname";
        private static readonly string keyProfileImageUrl = "profileImageUrl";
        private static readonly string keyThumbnailUrl = "thumbnailUrl";
        private static readonly string keyCountryISO = "countryISO";

        public string nickname => this.GetValueOrDefault<string, string>(keyNickname, null);

        public string profileImageUrl => this.GetValueOrDefault<string, string>(keyProfileImageUrl, null);

        public string thumbnailUrl => this.GetValueOrDefault<string, string>(keyThumbnailUrl, null);

        public string countryISO => this.GetValueOrDefault<string, string>(keyCountryISO, null);

        internal NZKakaoTalkProfile(Dictionary<string, object> dic) : base(dic) { }
    }

    /// <summary>
    /// Its ids default to -1, and the receiver count default is described below.
    /// </summary>
    public sealed class NZKakaoInvitationSender : NZObject<string, object>
    {
        private static readonly string keyPlayerId = "playerId";
        private static readonly string keyEventId = "eventId";
        private static readonly string keyInvitationUrl = "invitationUrl";
        private static readonly string keyUserId = "userId";
        private static readonly string keyProfileImageUrl = "profileImageUrl";
        private static readonly string keyNickname = "nickname";
        private static readonly string keyTotalReceiversCount = "totalReceiversCount";

        public string playerId => this.GetValueOrDefault<string, string>(keyPlayerId, null);

        public long userId => this.GetValueOrDefault(keyUserId, -1L);

        public long eventId => this.GetValueOrDefault(keyEventId, -1L);

        public string profileImageUrl => this.GetValueOrDefault<string, string>(keyProfileImageUrl, null);

        public string nickname => this.GetValueOrDefault<string, string>(keyNickname, null);

        /// <summary>
        /// The default of -1 is outside the valid range of counts, so a missing key stays distinct
        /// from a real count of 0.
        /// </summary>
        public int totalReceiversCount => this.GetValueOrDefault(keyTotalReceiversCount, -1);

        internal NZKakaoInvitationSender(Dictionary<string, object> dic) : base(dic) { }
    }

    /// <summary>
    /// Holds the reward fields as raw strings; the code here gives them no fixed set of values.
    /// </summary>
    public sealed class NZKakaoInvitationState : NZObject<string, object>
    {
        private static readonly string keyPlayerId = "playerId";
        private static readonly string keyUserId = "userId";
        private static readonly string keySenderReward = "senderReward";
        private static readonly string keySenderRewardState = "senderRewardState";
        private static readonly string keyReceiverReward = "receiverReward";
        /// <summary>
        /// The field name differs in spelling from its key string. Only the string value
        /// "receiverRewardState" matters for the lookup.
        /// </summary>
        private static readonly string keyReceiverRewareState = "receiverRewardState";
        private static readonly string keyCreatedAt = "createdAt";

        public string playerId => this.GetValueOrDefault<string, string>(keyPlayerId, null);

        public long userId => this.GetValueOrDefault(keyUserId, -1L);

        public string senderReward => this.GetValueOrDefault<string, string>(keySenderReward, null);

        public string senderRewardState => this.GetValueOrDefault<string, string>(keySenderRewardState, null);

        public string receiverReward => this.GetValueOrDefault<string, string>(keyReceiverReward, null);

        public string receiverRewardState => this.GetValueOrDefault<string, string>(keyReceiverRewareState, null);

        /// <summary>
        /// createdAt is returned unparsed, so callers must parse it in whatever format the source
        /// dictionary supplies.
        /// </summary>
        public string createdAt => this.GetValueOrDefault<string, string>(keyCreatedAt, null);

        internal NZKakaoInvitationState(Dictionary<string, object> dic) : base(dic) { }
    }

}
