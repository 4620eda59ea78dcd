/*
 * Matches responses to requests by transaction number. Request stores the callback under txNo and
 * then hands the request to OnRequest. ProcessResponse parses the reply with OnResponse, removes
 * the matching callback and runs it on the main thread. Subclasses supply the transport by
 * overriding these two methods; the base versions only log a warning, and OnResponse returns null.
 */
using System;
using System.Collections.Generic;
using Valrinor.Base;

namespace Valrinor.SDK.Internal.Broker
{
    internal class RequestPool
    {
        private Dictionary<int, Action<NZRawResult>> pendingRequests { get; set; }

        public RequestPool()
        {
            pendingRequests = new Dictionary<int, Action<NZRawResult>>();
        }

        // OnRequest
        public virtual void OnRequest(NZRawRequest request)
        {
            NZDebug.Warning("RequestPool::OnRequest : OverrideMe");
        }

        // OnResponse
        public virtual NZRawResult OnResponse(string result)
        {
            NZDebug.Warning("RequestPool::OnResponse : OverrideMe");
            return null;
        }

        // Pending queue에 등록 / 요청 실행
        public void Request(NZRawRequest request, Action<NZRawResult> callback)
        {
            pendingRequests.Lock(() =>
            {
                // A repeated txNo overwrites the earlier callback, so the first request's callback
                // never runs.
                if (pendingRequests.ContainsKey(request.txNo))
                {
                    NZDebug.Warning("RequestPool::Request : TxNo already exists - " + request.ToString());
                }
                pendingRequests[request.txNo] = callback;
            });
            
            // Called after the callback is stored and outside the lock, so even an immediate reply
            // finds its entry.
            this.OnRequest(request);
        }

        // 응답 받았을 시 처리
        public void ProcessResponse(string response)
        {
            NZRawResult result = this.OnResponse(response);
            Action<NZRawResult> callback = null;

            pendingRequests.Lock(() =>
            {
                // A reply whose txNo is not pending is dropped without calling anything.
                if (pendingRequests.ContainsKey(result.txNo))
                {
                    callback = pendingRequests[result.txNo];
                    pendingRequests.Remove(result.txNo);
                }
            });

            if (callback != null)
            {
                NZApplication.asyncManager.QueueOnMainThread(() =>
                {
                    callback(result);
                });
            }
        }

        public void Dump()
        {
            // Reports only how many callbacks are still waiting for a reply.
            NZDebug.Verbose("pendingRequests : " + pendingRequests.Count);
        }
    }
}
