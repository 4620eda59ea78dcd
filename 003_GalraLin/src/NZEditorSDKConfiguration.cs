/*
 * Holds editor-only SDK settings parsed from the platform's shared data, exposed as a lazily
 * created singleton whose typed getters read keys from the underlying NZObject dictionary. The
 * parameterless constructor pulls the JSON string from NZPlatform.SharedData, logs it, and keeps
 * only its "editorSDKConfiguration" object. Any failure in that chain falls back to a dictionary
 * where useCustomDeviceKey is false.
 */
using System;
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.Internal;
using GalraLin.SDK;

namespace GalraLin
{
    [Serializable]
    internal class NZEditorSDKConfiguration
        : SDK.NZObject<string, object>
    {
        private static readonly string keyDeviceKey = "deviceKey";
        private static readonly string keyUseCustomDeviceKey = "useCustomDeviceKey";

        /// <summary>
        /// Backing field for instance. The getter builds it on first read, and the setter lets
        /// callers replace it, for example with an object built by the dictionary constructor.
        /// </summary>
        private static NZEditorSDKConfiguration _instance;
        internal static NZEditorSDKConfiguration instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NZEditorSDKConfiguration();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        internal bool useCustomDeviceKey
        {
            get
            {
                return this.GetValueOrDefault(keyUseCustomDeviceKey, false);
            }
        }

        internal string deviceKey
        {
            get
            {
                return this.GetValueOrDefault(keyDeviceKey, "");
            }
        }

        internal NZEditorSDKConfiguration()
        {
            try
            {
                string buf = "";
                buf = NZPlatform.SharedData;
                NZDebug.Verbose(buf);
                Dictionary<string, object> dic = NZJson.JsonToObject<Dictionary<string, object>>(buf);
                this._dictionary = (Dictionary<string, object>)dic["editorSDKConfiguration"];
            }
            catch (Exception e)
            {
                NZDebug.Exception(e);
                // The fallback keeps useCustomDeviceKey readable as false, and deviceKey then
                // returns its getter's default.
                this._dictionary = new Dictionary<string, object>() {
                    {"useCustomDeviceKey", false}
                };
            }

        }

        internal NZEditorSDKConfiguration(Dictionary<string, object> dic)
            : base(dic)
        {

            // 기존의 configuration에 준용한다.
            var serverZone = NZApplication.configuration.serverZone;
            var serverType = NZApplication.configuration.serverType;

        }
    }
}
