using System;
using System.Collections.Generic;

namespace Valrinor.SDK.Mock
{
    /// <summary>
    /// Results registered per URI (by NZBoundProperty.Should); the desktop broker answers a request
    /// from here before it dispatches it.
    /// </summary>
    internal static class NZMock
    {
        private static readonly Dictionary<string, Func<object>> generators = new Dictionary<string, Func<object>>();

        public static void Initialize()
        {
            lock (generators)
            {
                generators.Clear();
            }
        }

        public static void Register(string uri, Func<object> generator)
        {
            lock (generators)
            {
                generators[uri] = generator;
            }
        }

        /// <summary>
        /// null when nothing is registered for the URI.
        /// </summary>
        public static NZResult<object> GetResult(string uri)
        {
            Func<object> generator;
            lock (generators)
            {
                if (!generators.TryGetValue(uri, out generator))
                {
                    return null;
                }
            }
            return new NZResult<object>(NZResult.NZResultCode.Success, "") { content = generator() };
        }
    }
}
