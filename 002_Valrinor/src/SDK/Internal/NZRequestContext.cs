/*
 * Carries one typed request's uri and arguments together with up to three ways of delivering its
 * outcome. Produce queues a single main-thread step that hands the same result to the callback and
 * then to whichever futures are set.
 */
using System;
using System.Collections.Generic;
using Valrinor.Base;

namespace Valrinor.SDK.Internal
{
    internal class NZRequestContext<T>
    {
        public string uri { get; set; }
        public Dictionary<string, object> args { get; set; }
        public Action<NZResult<T>> callback { get; set; }
        public Future<NZResult<T>> futureWithContent { get; set; }
        public Future<NZResult> futureWithoutContent { get; set; }

        public void Produce(NZResult<T> result)
        {
            NZDebug.Verbose("NZRequestContext<" + typeof(T).Name + ">::Produce : " + result);
            NZApplication.asyncManager.QueueOnMainThread(() =>
            {
                // Any of the three targets may be null; null targets are skipped and the rest
                // still receive the result.
                if(callback != null)
                {
                    callback(result);
                }

                if(futureWithContent != null)
                {
                    futureWithContent.Produce(result);
                }

                if (futureWithoutContent != null)
                {
                    futureWithoutContent.Produce(result);
                }
            });
        }
    }
}
