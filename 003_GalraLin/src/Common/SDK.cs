/*
 * Level-filtered logging through one shared NZDebug instance, plus a blocking HTTP GET helper.
 * Each public static call formats the message with the calling thread's id and sends it either to
 * NZPlatform's log delegates or, when useUnityLog is false, to System_Log, which also writes to
 * NZPlatform.LogOutput and adds stack traces for errors. Verbose, Debug and Error are dropped
 * unless logLevel is at or below their threshold, while Warning and Exception are never filtered.
 * A delegate left null simply discards its messages.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using System.Net.Security;
using GalraLin.SDK;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.Common
{
	public class NZDebug : NZSingleton <NZDebug>
	{
		//	Internal
		private const int MAX_LINES		= 200;

		/// <summary>
		/// Prefixes and format strings are chosen once by the static constructor. The formats use
		/// only index 1, the thread id, and index 2, the message, so the time passed as index 0
		/// never appears.
		/// </summary>
		static private string  __prefixEnter;
		static private string  __prefixLeave;
		static private string  __prefixCallback;
		static private string  __fmtVerbose;
		static private string  __fmtDebug;
		static private string  __fmtError;
		static private string  __fmtWarning;

		/// <summary>
		/// Guarded by _sync through the level property, so logLevel can be read and set from any
		/// thread.
		/// </summary>
		private NZConfiguration.NZDebugLevel _level;
		private object _sync;

		public bool	useUnityLog = true;

		public NZDebug ()
		{
			_level = NZConfiguration.NZDebugLevel.None;
			_sync  = new object();
		}

		static NZDebug ()
		{
			// Reading Instance here creates the shared object through NZSingleton. useUnityLog is
			// then set to true, so the colored branch is the one that runs.
			NZDebug.Instance.useUnityLog = true;

			if (NZDebug.Instance.useUnityLog)
			{
				__prefixEnter		= "<color=cyon>[ENTER]</color> ";
				__prefixLeave		= "<color=cyon>[LEAVE]</color> ";
				__prefixCallback	= "<color=cyon>[CALLBACK]</color> ";
				__fmtVerbose		= "<color=green>[{1}]</color> {2}";
				__fmtDebug			= "<color=yellow>[{1}]</color> {2}";
				__fmtError			= "[{1}] {2}";
				__fmtWarning		= "[{1}] {2}";
			} else {
				__prefixEnter		= "[ENTER] ";
				__prefixLeave		= "[LEAVE] ";
				__prefixCallback	= "[CALLBACK] ";
				__fmtVerbose		= "[{1}] {2}";
				__fmtDebug			= "[{1}] {2}";
				__fmtError			= "[{1}] {2}";
				__fmtWarning		= "[{1}] {2}";
			}
		}

		private NZConfiguration.NZDebugLevel	level
		{
			get
			{
				lock (_sync) return _level;
			}
			set
			{
				lock (_sync) _level = value;
			}
		}

		void AddBufferedLog ( string log )
		{
		}

		void __UnityLogCallback ( string condition, string stackTrace, LogType type )
		{
			AddBufferedLog(condition);

			// Plain log entries skip their stack trace; every other LogType buffers it after the
			// message.
			if (type != LogType.Log)
			{
				AddBufferedLog(stackTrace);
			}			
		}
		
		void Unity_Log ( string log )
		{
			if (NZPlatform.LogOutput != null)
			{
				NZPlatform.LogOutput( log );
			}
		}

		void Unity_LogDebug ( string log )
		{
			if (NZPlatform.LogDebug != null)
			{
				NZPlatform.LogDebug( log );
			}
		}

		void Unity_LogWarning ( string log )
		{
			if (NZPlatform.LogWarning != null)
			{
				NZPlatform.LogWarning( log );
			}
		}

		void Unity_LogError ( string log )
		{
			if (NZPlatform.LogError != null)
			{
				NZPlatform.LogError( log );
			}
		}

		void Unity_LogException ( Exception e )
		{
			if (NZPlatform.LogException != null)
			{
				NZPlatform.LogException( e );
			}
		}

		void System_Log ( string log )
		{
			if (NZPlatform.LogOutput != null)
			{
				NZPlatform.LogOutput( log );
			}
                        
			AddBufferedLog( log );
		}

		void System_LogWarning ( string log )
		{
			System_Log(log);
		}

		void System_LogError ( string log )
		{
			try
			{
				System_Log(log);
				// Skipping 3 frames drops PrintStackTrace, System_LogError and Error, so when
				// reached through Error the trace starts at Error's caller.
				PrintStackTrace(3);
			}
			catch (Exception ex)
			{
				System_Log( ex.ToString() );
				// If logging itself failed, the trace is printed with no frames skipped.
				PrintStackTrace(0);
			}
		}

		void System_LogException ( Exception e )
		{
			try
			{
				System_Log( e.ToString() );
			}
			catch (Exception ex)
			{
				System_Log( ex.ToString() );
				PrintStackTrace(0);
			}
		}

		void PrintStackTrace ( int skipFrames )
		{
			var stackTrace = new System.Diagnostics.StackTrace(skipFrames, true);		
			var prefix = "    ";
						
			for (var i = 0; i < stackTrace.FrameCount; i++)
			{
				var frame = stackTrace.GetFrame(i);			
				// Each frame becomes one indented line with method, file and line number; file and
				// line come from debug symbols, which the true argument requests.
				System_Log(string.Format(prefix + " at {0} in {1}:{2}", frame.GetMethod(), frame.GetFileName(), frame.GetFileLineNumber()));
			}
		}

		public static NZConfiguration.NZDebugLevel	logLevel
		{
			get
			{
				return NZDebug.Instance.level;
			}
			set
			{
				NZDebug.Instance.level = value;
			}
		}

		public static void Enter ( string method )
		{
			NZDebug.Verbose( __prefixEnter + method );
		}

		public static void Enter ( string method, string messages )
		{
			NZDebug.Enter( method + " - " + messages );
		}

		public static void Leave ( string method )
		{
			NZDebug.Verbose( __prefixLeave + method );
		}

		public static void Leave ( string method, string messages )
		{
			NZDebug.Leave( method + " - " + messages );
		}

		public static void Callback ( string method )
		{
			NZDebug.Verbose( __prefixCallback + method );
		}

		public static void Callback ( string method, string messages )
		{
			NZDebug.Callback( method + " - " + messages );
		}

		public static void Verbose ( string log )
		{
			// The check runs before formatting, so a filtered message costs only the level read.
			if (NZDebug.logLevel <= NZConfiguration.NZDebugLevel.Verbose)
			{
				if (NZDebug.Instance.useUnityLog) 
				{
					NZDebug.Instance.Unity_Log( string.Format( __fmtVerbose, System.DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log ) );
				} else {
					NZDebug.Instance.System_Log( string.Format( __fmtVerbose, System.DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log ) );
				}
			}
		}

		public static void Debug ( string log )
		{
			if (NZDebug.logLevel <= NZConfiguration.NZDebugLevel.Debug)
			{
				if (NZDebug.Instance.useUnityLog) 
				{
					NZDebug.Instance.Unity_LogDebug( string.Format( __fmtDebug, System.DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log ) );
				} else {
					NZDebug.Instance.System_Log( string.Format( __fmtDebug, System.DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log ) );
				}
			}
		}

		public static void Error ( string log )
		{
			if (NZDebug.logLevel <= NZConfiguration.NZDebugLevel.Error)
			{
				if (NZDebug.Instance.useUnityLog) 
				{
					NZDebug.Instance.Unity_LogError( string.Format( __fmtError, System.DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log ) );
				} else {
					NZDebug.Instance.System_LogError( string.Format( __fmtError, System.DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log ) );
				}				
			}
		}

		public static void Warning ( string log )
		{
			// There is no level check here, so warnings are emitted at every logLevel.
			if (NZDebug.Instance.useUnityLog) 
			{
				NZDebug.Instance.Unity_LogWarning( string.Format( __fmtWarning, System.DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log ) );
			} else {
				NZDebug.Instance.System_LogWarning( string.Format( __fmtWarning, System.DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log ) );
			}
		}

		public static void Exception ( Exception e )
		{
			if (NZDebug.Instance.useUnityLog) 
			{
				NZDebug.Instance.Unity_LogException( e );
			} else {
				NZDebug.Instance.System_LogException( e );
			}
		}

		//	Buffered logs
		public static void SaveBufferedLogs ( string filePath )
		{
			// A null or empty path returns silently; any other path only logs a warning and writes
			// no file.
			if (string.IsNullOrEmpty(filePath))
			{
				return;
			}

			NZDebug.Warning( "log buffereing disabled" );
		}
	}
}

namespace GalraLin.Common
{
	internal sealed class NZHttpRequest
	{
		public NZHttpRequest () 
		{
		}

		/// <summary>
		/// Runs on the calling thread and blocks it until the whole response body has been read.
		/// </summary>
		public static string GetResponse ( string url )
		{
			NZDebug.Debug( "NZHttpRequest::GetResponse(" + url + ")" );

			try
			{
				HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url); 
				webRequest.Method = "GET";
				// Sends the request without waiting for a 100-Continue reply, and passes the
				// process's default credentials to servers that ask for authentication.
				webRequest.ServicePoint.Expect100Continue = false;
				webRequest.Credentials = CredentialCache.DefaultCredentials;

				string ret = null;

				using (var response = (HttpWebResponse)webRequest.GetResponse())
				{
					Stream stream = response.GetResponseStream();
					// Decodes as UTF-8 unless a byte order mark names another encoding.
					StreamReader srReadData = new StreamReader(stream, Encoding.UTF8, true);
					ret = srReadData.ReadToEnd();
				}

				NZDebug.Debug ( "NZHttpRequest::GetResponse return : " + ret );
				return ret;
			}
			catch (WebException e)
			{
				// Only WebException, which covers HTTP error statuses and connection failures, is
				// turned into a null result; other exceptions reach the caller.
				NZDebug.Exception( e );
				return null;
			}
		}
	}
}
