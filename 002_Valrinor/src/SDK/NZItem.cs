using System;
using System.Collections.Generic;

namespace Valrinor.SDK
{
    /// <summary>
    /// Granted item record; numeric fields default to 0 and the state defaults to Expired when
    /// missing.
    /// </summary>
    [Serializable]
    public sealed class NZItem : NZObject<string, object>
    {
        internal NZItem(Dictionary<string, object> dic) : base(dic) {}

        #region keys
        static readonly string keyItemId = "itemId";
        static readonly string keyItemCode = "itemCode";
        static readonly string keyQuantity = "quantity";
        static readonly string keyExpiryTime = "expiredTime";
        static readonly string keyValidateTime = "validityTime";
        static readonly string keyState = "state";
        #endregion

        /// 아이템을 고유하게 식별하기 위한 값을 반환합니다.
        public String itemId
        {
            get
            {
                return this.GetValueOrDefault(keyItemId, (string)null);
            }
        }

        /// 아이템을 식별하는 코드를 반환합니다.
        public String itemCode
        {
            get
            {
                return this.GetValueOrDefault(keyItemCode, (string)null);
            }
        }

        /// 아이템의 수량을 나타냅니다.
        public Int64 quantity
        {
            get
            {
                return this.GetValueOrDefault(keyQuantity, (long)0);

            }
        }

        /// 아이템의 유효 시간을 나타냅니다.
        public Int64 validateTime
        {
            get
            {
                return this.GetValueOrDefault(keyValidateTime, (long)0);
            }
        }

        /// 아이템의 유효기간 만료 시간을 나타냅니다.
        public Int64 expiryTime
        {
            get
            {
                return this.GetValueOrDefault(keyExpiryTime, (long)0);
            }
        }

        /// 아이템의 현재 상태를 나타냅니다.
        public NZItemState state
        {
            get
            {
                // A missing state reads as Expired, so an incomplete record never counts as a
                // usable item.
                return this.GetValueOrDefault(keyState, NZItemState.Expired);
            }
        }

        public enum NZItemState
        {
            // 아이템 지급 정보를 게임 서버에 저장했으며, 클라이언트 스토리지에 저장하지 않은 상태를 의미합니다.
            Unconfirmed = 0,
            // 게임 서버와 클라이언트에 모두 아이템 지급 정보를 완료한 상태를 의미합니다.
            Confirmed = 1,
            // 아이템의 유효기간이 만료 되었음을 의미합니다.
            Expired = 2,

            /// <summary>
            /// Registered and Sent share the value 0 with Unconfirmed, so they cannot be told apart
            /// and ToString may return any of the three names.
            /// </summary>
            Registered = 0,
            Sent = 0
        }
    }
}
