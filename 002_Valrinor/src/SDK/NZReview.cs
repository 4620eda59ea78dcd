/*
 * Reads the review server address from the broker every time the static property is read, without
 * caching it.
 */
using System.Collections.Generic;

using Valrinor.Internal;
using Valrinor.SDK.Internal;

namespace Valrinor.SDK
{
	public class NZReview
	{
        //Properties

        /// <summary>
        /// Gets the ReviewServer address.
        /// </summary>
        /// <value>The ReviewServer address.</value>
        public static string reviewServerAddress {
            get {
                return InterfaceBroker.Request("Valrinor://Review.getReviewServerAddress",
                                               () => null, 
                                               delegate(int code, string description, Dictionary<string, object> contents) {
                    // The string is returned only when the code is Success, contents is non-null
                    // and it holds "reviewServerAddress"; any other reply, such as a non-success
                    // code, makes the property yield null.
                    if (code == NZResult.NZResultCode.Success && contents != null && contents.ContainsKey("reviewServerAddress")) {
                        return (string)contents["reviewServerAddress"];
                    }

                    return null;
                }).Acquire(false).content; 
            }
        }
    }
}
