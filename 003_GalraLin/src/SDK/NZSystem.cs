/*
 * Gives static read access to device and network facts held by NZSystemInternal.instance, and
 * manages a language code that can be overridden locally. UpdateLanguageCode sends the new code to
 * the server. Only after a successful response does it write the code to the local player record
 * and to PlayerPrefs, which the languageCode getter reads first.
 */
using System;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
    public sealed class NZSystem
    {
        public static string deviceId
        {
            get
            {
                return NZSystemInternal.instance.deviceId;
            }
        }
        public static string networkType
        {
            get
            {
                return NZSystemInternal.instance.networkType;
            }
        }
        public static string countryCode
        {
            get
            {
                return NZSystemInternal.instance.countryCode;
            }
        }

        public static string languageCode
        {
            get
            {
                // A saved non-empty value wins over the device language. A missing key gives null
                // here, and an empty string is treated the same way, so both fall back to
                // NZSystemInternal.
                string language = PlayerPrefs.GetString("languageCode", null);
                return string.IsNullOrEmpty(language) ? NZSystemInternal.instance.languageCode : language;
            }
        }
        
        public static string deviceModel
        {
            get
            {
                return NZSystemInternal.instance.deviceModel;
            }
        }

        [ResponseId("networkConnected")]
        public static bool isNetworkConnected
        {
            get
            {
                return NZSystemInternal.instance.isNetworkConnected;
            }
        }

        public static void UpdateLanguageCode(string languageCode, Action<NZResult> callback)
        {
            // An authorized session is required; when AssertCallback returns true, nothing is
            // sent.
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResult.NZResultCode.NotAuthorized), callback))
            {
                return;
            }

            var request = NZSessionRequest.SetLanguageCodeRequest(NZCore.instance.authData, languageCode);
            NZCore.instance.SendRequest(request, (result, content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        // Both writes happen only on success, so after a failed request the getter
                        // still returns the previous value; an exception from either write becomes
                        // a ClientException result.
                        NZLocalPlayer.currentPlayer["lang"] = languageCode;
                        PlayerPrefs.SetString("languageCode", languageCode);
                        NZDebug.Debug("NZSystem::UpdateLanguageCode result : " + result);
                    }
                    else
                    {
                        NZDebug.Error("NZSystem::UpdateLanguageCode result : " + result);
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult(NZResult.NZResultCode.ClientException, e.ToString());
                }

                callback?.Invoke(result);
            });
        }
    }
}
