/*
 * Holds one outgoing request and serializes it to JSON in either protocol layout. Each instance
 * takes a random txNo from a shared generator, and the V2 layout carries that txNo so the reply
 * can be matched.
 */
using System;
using System.Collections.Generic;
using Valrinor.Base;

namespace Valrinor.SDK.Internal
{
    internal class NZRawRequest
    {
        private static readonly Random random = new Random();
        private static readonly object syncLock = new object();

        public string scheme { get; set; }
        public int txNo { get; set; }
        public Dictionary<string, object> content { get; set; }


        public NZRawRequest()
        {
            // System.Random is not thread-safe, so access to the shared instance is locked.
            lock (syncLock)
            {
                txNo = random.Next();
            }
        }

        public string BuildForProtocolV1()
        {
            var list = new List<object>() { scheme, content };
            return NZJson.ObjectToJson(list);
        }


        public string BuildForProtocolV2()
        {
            // The V2 shape is [scheme, {"txNo": n}, content], with an empty object when content is
            // null. V1 is just [scheme, content].
            var list = new List<object>() { scheme, new Dictionary<string, object>() 
                { 
                    { "txNo", txNo },
                },
                (content == null ? new Dictionary<string, object>() : content) 
            };

            return NZJson.ObjectToJson(list);
        }
    }
}
