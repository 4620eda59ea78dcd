/*
 * Polled interval timer over Environment.TickCount. While it is running, reading isDone reports
 * whether interval milliseconds have passed since the last start or firing, and it restarts the
 * count each time it reports true.
 */
using System;
using System.Runtime.CompilerServices;

namespace GalraLin.Common
{
	internal class NZTimer
	{
		private int tick { get; set; }
		private int interval { get; set; }
		private bool isPaused { get; set; }
		
		public NZTimer ( int interval )
		{
			this.interval = interval;
			Start();
		}
		
		public bool isDone
		{
			get
			{
				bool isDone = (System.Environment.TickCount - tick >= interval && !isPaused);
				if (isDone) {
					tick = System.Environment.TickCount;
				}
				return isDone;
			}
		}
		
		public void Start ()
		{
			tick = System.Environment.TickCount;
			isPaused = false;
		}

		public void Stop ()
		{
			isPaused = true;
		}
	}
}
