/*
 * Reads a shared settings JSON asset from Unity Resources into one static instance, then serves
 * typed switches and a configuration from its dictionary. Call LoadSharedData before reading;
 * until then, the static UseSimulation gives false.
 */
using System.Collections.Generic;
using UnityEngine;
using Valrinor.Base;

namespace Valrinor.SDK.Editor
{
    /// <summary>
    /// The SDK's shared settings (Resources/Valrinor/ValrinorSharedData.json): "configuration" and
    /// the editor switches "useSimulation" and "useFacebook".
    /// </summary>
    internal sealed class NZSharedData : NZObject<string, object>
    {
        public static NZSharedData instance { get; private set; }

        public static bool UseSimulation
        {
            get { return instance != null && instance.useSimulation; }
        }

        public bool useSimulation { get { return this.GetValueOrDefault("useSimulation", false); } }

        public bool useFacebook { get { return this.GetValueOrDefault("useFacebook", false); } }

        public NZConfiguration configuration
        {
            get { return new NZConfiguration(this.GetValueOrDefault<string, Dictionary<string, object>>("configuration", null)); }
        }

        private NZSharedData(Dictionary<string, object> dic) : base(dic)
        {
        }

        /// <summary>
        /// Loads on the first call. Later calls do nothing unless reload is true, which rebuilds
        /// the instance from the asset.
        /// </summary>
        public static void LoadSharedData(bool reload)
        {
            if (instance != null && !reload)
            {
                return;
            }

            // The path has no extension, as Resources.Load expects. A missing asset returns null,
            // and reading .text then throws.
            var json = Resources.Load<TextAsset>("Valrinor/ValrinorSharedData").text;
            instance = new NZSharedData(NZJson.JsonToObject<Dictionary<string, object>>(json));
        }
    }
}
