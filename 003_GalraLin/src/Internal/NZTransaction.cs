/*
 * Pairs a session request with its reply callback under a random transaction number and can run a
 * one-shot timeout for it. The constructor stamps the number on the request. StartTimeoutTimer
 * arms a timer that, once it elapses, hands the transaction to the supplied handler, and
 * StopTimeoutTimer disarms and disposes it.
 */
using System;
using System.Collections.Generic;

using GalraLin;
using GalraLin.SDK;
using GalraLin.Common;

using Timer = System.Timers.Timer;

namespace GalraLin.Internal
{
	public sealed class NZTransaction
	{
		private int _transactionNo;
		private NZSessionRequest _request;
        private Action<NZResult, Dictionary<string, object>> _callback;

		private Timer _timer;
		private Action<NZTransaction> _timeoutHandler;

		internal NZTransaction(NZSessionRequest request, Action<NZResult, Dictionary<string, object>> callback)
		{
			// Ticks modulo int.MaxValue always fits Int32 for the seed. Next() returns 0 to
			// int.MaxValue - 1, so after the increment the number runs from 1 to int.MaxValue and
			// is never 0.
			_transactionNo = new Random(Convert.ToInt32(DateTime.Now.Ticks % 2147483647)).Next();
			_transactionNo++;

			request.transactionNo = _transactionNo;

			_request = request;
			_callback = callback;
		}

		public int transactionNo { get { return _transactionNo; } }
		public NZSessionRequest request
		{
			get { return _request; }
		}

        public Action<NZResult, Dictionary<string, object>> callback { get { return _callback; } }

		public override string ToString()
		{
			return "{" + string.Format("\"transactionNo\":\"{0}\",\"request\":{1}", transactionNo, request) + "}";
		}

		public void StartTimeoutTimer(Action<NZTransaction> timeoutHandler)
		{
			try
			{
				// A transaction without a callback gets no timer. A second call while a timer
				// exists keeps the first timer and its handler.
				if (_callback == null)
				{
					return;
				}

				if (_timer == null)
				{
					_timeoutHandler = timeoutHandler;

					// The request's own timeout is in milliseconds. Else the session's is in seconds and Timer takes
					// milliseconds: 30 becomes 30000 ms. The timer is set up before it is stored: the reply may
					// already be stopping it on another thread.
					Timer timer = new Timer(_request.timeout > 0 ? _request.timeout : NZCore.instance.sessionTimeoutFromInfodesk * 1000f);
					timer.Elapsed += OnTimeoutTimer;
					// With AutoReset false the timeout fires at most once.
					timer.AutoReset = false;
					_timer = timer;
					timer.Enabled = true;
				}
			}
			catch (Exception e)
			{
				NZDebug.Exception(e);
			}
		}

		internal void StopTimeoutTimer()
		{
			try
			{
				if (_timer != null)
				{
					_timer.Enabled = false;
					_timer.Stop();
					_timer.Dispose();
					_timer = null;
				}
			}
			catch (Exception e)
			{
				NZDebug.Exception(e);
			}
		}

		private void OnTimeoutTimer(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs)
		{
			try
			{
				if (_timeoutHandler != null)
				{
					_timeoutHandler(this);
				}
			}
			catch (Exception e)
			{
				NZDebug.Exception(e);
			}
		}
	}
}
