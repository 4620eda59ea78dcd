/*
 * Logs the device in over HTTP. It posts the configured app credentials as headers and the app,
 * SDK, OS, market and device identifiers as a JSON body to a path under the open-API URL. The
 * callback, which may be null, then gets either true with the device id and the reply's
 * accessToken, or false with two nulls.
 */
using System;
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
    public sealed class NZDeviceAuth
    {
        public static void Login(Action<bool, string, string> callback)
        {
            DeviceLoginViaHTTP(callback);
        }

        private static void DeviceLoginViaHTTP(Action<bool, string, string> callback)
        {
            NZDebug.Verbose("DeviceLoginViaHTTP : " + NZSystemInternal.instance.deviceId);

            var login_url = NZCore.instance.configuration.openApiUrl + "/createValrinorDevice3Token";
            var header = new Dictionary<string, string>();
            header["appId"] = NZCore.instance.configuration.appId;
            header["appSecret"] = NZCore.instance.configuration.appSecret;

            var body = new Dictionary<string, object>();
            body.Add("appVer", NZCore.instance.configuration.appVersion);
            body.Add("sdkVer", NZUnity.sdkVersion);
            body.Add("os", NZSystemInternal.instance.os);
            body.Add("market", NZCore.instance.configuration.market);
            body.Add("deviceId", NZSystemInternal.instance.deviceId);
            body.Add("serialNo", NZSystemInternal.instance.serialNo);
            NZDebug.Verbose(NZJson.ObjectToJson(body));

            // On success the reply text is parsed as a JSON object and its accessToken read as a
            // string. The device id passed on is the one that was sent, not a value from the
            // reply.
            NZWWW.Request(login_url, NZWWW.NZHttpMethod.Post, header, body, (res, text) =>
            {
                if (res)
                {
                    NZDebug.Debug("NZDeviceAuth::DeviceLoginViaHTTP Success.");

                    var dict = NZJson.JsonToObject<Dictionary<string, object>>(text);
                    var accessToken = (string)dict["accessToken"];

                    if (callback != null)
                    {
                        callback(true, NZSystemInternal.instance.deviceId, accessToken);
                    }
                }
                else
                {
                    NZDebug.Error("NZDeviceAuth::DeviceLoginViaHTTP Fail. error : " + text);
                    if (callback != null)
                    {
                        callback(false, null, null);
                    }
                }
            });
        }
    }
}
