/*
 * Exposes one item record as typed read-only properties over a string-keyed dictionary. The
 * constructor is internal, so only code inside this assembly can create items. Each property reads
 * one fixed key and passes its own default to GetValueOrDefault.
 */
using System.Collections.Generic;
using GalraLin.SDK;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
    public sealed class NZItem : NZObject<string, object>
    {
        static readonly string keyItemId = "itemId";
        static readonly string keyItemCode = "itemCode";
        static readonly string keyQuantity = "quantity";
        static readonly string keyExpiryTime = "expiredTime"; // 만료 시점
        static readonly string keyValidateTime = "validityTime"; // 유효기간
        static readonly string keyState = "state";

        /// <summary>
        /// Registered and Sent share the value 0 with Unconfirmed, so a state read as 0 compares
        /// equal to all three names.
        /// </summary>
        public enum NZItemState
        {
            Unconfirmed = 0,
            Confirmed = 1,
            Expired = 2,

            Registered = Unconfirmed,
            Sent = Unconfirmed,
        }

        public string itemId
        {
            get { return this.GetValueOrDefault<string, string>(keyItemId, null); }
        }

        public string itemCode
        {
            get { return this.GetValueOrDefault<string, string>(keyItemCode, null); }
        }

        public int quantity
        {
            get { return this.GetValueOrDefault(keyQuantity, 0); }
        }

        public long validateTime
        {
            get { return this.GetValueOrDefault(keyValidateTime, 0L); }
        }

        public long expiryTime
        {
            get { return this.GetValueOrDefault(keyExpiryTime, 0L); }
        }

        public NZItemState state
        {
            // Expired, not Unconfirmed, is the default passed here.
            get { return this.GetValueOrDefault(keyState, NZItemState.Expired); }
        }

        internal NZItem(Dictionary<string, object> dic) : base(dic){}
    }
}
