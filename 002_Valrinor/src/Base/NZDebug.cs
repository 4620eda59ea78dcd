/*
 * Routes leveled log messages either to the Unity console (in the editor) or through a plain
 * system path, and stamps each line with the time and the managed thread id. A static constructor
 * chooses the mode once from Application.isEditor and fills the shared prefix and format strings
 * that every public method reads. Public static methods filter by the level held on the singleton
 * instance, then pass the formatted text to the private Unity_* or System_* writers. The Unity
 * writers also forward to NetworkLogger when useNetworkLog is set. Warning and Exception skip the
 * level check.
 */
using System;
using UnityEngine;

namespace Valrinor.Base
{
    using Logger;

    public class NZDebug : NZSingleton<NZDebug>
    {
        /// <summary>
        /// Ordered by verbosity so a &gt;= threshold check works: with the level at DEBUG (2),
        /// Error (1) and Debug (2) messages pass and Verbose (3) is dropped; NONE (0) drops all
        /// three.
        /// </summary>
        public enum LogLevel
        {
            NONE = 0,
            ERROR,
            DEBUG,
            VERBOSE,
        };

        // <privates>

        private const int MAX_LINES = 200;

        /// <summary>
        /// Filled once by the static constructor; each format takes {0} as the time, {1} as the
        /// managed thread id and {2} as the message.
        /// </summary>
        private static string __prefixEnter;
        private static string __prefixLeave;
        private static string __prefixCallback;
        private static string __fmtVerbose;
        private static string __fmtDebug;
        private static string __fmtError;
        private static string __fmtWarning;

        /// <summary>
        /// Outside the constructor, this is read and written only through the level property while
        /// holding _sync.
        /// </summary>
        private LogLevel  _level;
        private object    _sync;

        /// <summary>
        /// Each public method uses this flag to choose the Unity writers over the System writers;
        /// the static constructor overwrites it.
        /// </summary>
        public bool       useUnityLog = true;
        public bool       useNetworkLog = false;

        // </privates>
        public NZDebug()
        {
            // Starts at VERBOSE, so every level passes until logLevel is lowered.
            this._level = LogLevel.VERBOSE;
            this._sync = new object();
        }

        static NZDebug()
        {
            // Editor runs use the Unity console with color tags; other builds get the plain
            // [PLUGIN] formats in the else branch.
            NZDebug.Instance.useUnityLog = Application.isEditor;
            NZDebug.Instance.useNetworkLog = false;

            if (NZDebug.Instance.useUnityLog)
            {
                // Legacy Unity hook that hands each message Unity logs to __UnityLogCallback.
                Application.RegisterLogCallback(NZDebug.Instance.__UnityLogCallback);
                
                __prefixEnter = "<color=cyon>[ENTER]</color> ";
                __prefixLeave = "<color=cyon>[LEAVE]</color> ";
                __prefixCallback = "<color=cyon>[CALLBACK]</color> ";
                __fmtVerbose = "<color=green>[{0}][VERBOSE][{1}]</color> {2}";
                __fmtDebug = "<color=yellow>[{0}][DEBUG][{1}]</color> {2}";
                __fmtError = "[{0}][ERROR][{1}] {2}";
                __fmtWarning = "[{0}][WARNING][{1}] {2}";

                // NetworkLogger is initialized only in the editor branch, and only when
                // useNetworkLog is true at this point.
                if (NZDebug.Instance.useNetworkLog)
                {
                    NetworkLogger.Initialize();
                }
            }
            else
            {
                __prefixEnter = "[PLUGIN][ENTER] ";
                __prefixLeave = "[PLUGIN][LEAVE] ";
                __prefixCallback = "[PLUGIN][CALLBACK] ";
                __fmtVerbose = "[PLUGIN][{0}][VERBOSE][{1}] {2}";
                __fmtDebug = "[PLUGIN][{0}][DEBUG][{1}] {2}";
                __fmtError = "[PLUGIN][{0}][ERROR][{1}] {2}";
                __fmtWarning = "[PLUGIN][{0}][WARNING][{1}] {2}";
            }
        }

        // <internals>
        private LogLevel level
        {
            get
            {
                // The lock lets logLevel change on one thread while other threads log.
                lock (this._sync)
                {
                    return this._level;
                }
            }
            set
            {
                lock (this._sync)
                {
                    this._level = value;
                }
            }
        }

        private void AddBufferedLog(string log)
        {
        }

        /// <summary>
        /// Buffers the message text of every Unity log entry, plus the stack trace for any type
        /// other than LogType.Log (warnings, errors, asserts, exceptions).
        /// </summary>
        private void __UnityLogCallback(string condition, string stackTrace, LogType type)
        {
            AddBufferedLog(condition);

            if (type != LogType.Log)
            {
                AddBufferedLog(stackTrace);
            }
        }

        /// <summary>
        /// Each Unity_* writer prints through the matching UnityEngine.Debug call, then sends the
        /// same text to NetworkLogger tagged LOG, WARNING, ERROR or EXCEPTION if useNetworkLog is
        /// set.
        /// </summary>
        private  void Unity_Log(string log)
        {
            UnityEngine.Debug.Log(log);

            if (this.useNetworkLog)
            {
                NetworkLogger.LogMessage("LOG", log);
            }
        }
        private void Unity_LogWarning(string log)
        {
            UnityEngine.Debug.LogWarning(log);

            if (this.useNetworkLog)
            {
                NetworkLogger.LogMessage("WARNING", log);
            }
        }

        private void Unity_LogError(string log)
        {
            UnityEngine.Debug.LogError(log);

            if (this.useNetworkLog)
            {
                NetworkLogger.LogMessage("ERROR", log);
            }
        }

        private void Unity_LogException(Exception e)
        {
            UnityEngine.Debug.LogException(e);

            if (this.useNetworkLog)
            {
                NetworkLogger.LogMessage("EXCEPTION", e.ToString());
            }
        }

        /// <summary>
        /// Common sink of the non-editor path: prints via Debug.Log and buffers the text. Warnings
        /// reach it unchanged, while errors also add stack frames.
        /// </summary>
        private void System_Log(string log)
        {
            UnityEngine.Debug.Log(log);

            AddBufferedLog(log);
        }
        private void System_LogWarning(string log)
        {
            System_Log(log);
        }

        private void System_LogError(string log)
        {
            try
            {
                System_Log(log);
                // Skips three frames (PrintStackTrace, System_LogError, Error), so the trace
                // starts at the code that called NZDebug.Error, as long as none of them is
                // inlined.
                PrintStackTrace(3);
            }
            catch (Exception e)
            {
                // If writing fails, the exception text is logged instead, with a full trace
                // starting at PrintStackTrace itself.
                System_Log(e.ToString());
                PrintStackTrace(0);
            }
        }

        private void System_LogException(Exception e)
        {
            try
            {
                System_Log(e.ToString());
            }
            catch (Exception exc)
            {
                System_Log(exc.ToString());
                PrintStackTrace(0);
            }
        }



        private void PrintStackTrace(int skipFrames)
        {
            // Passing true collects file names and line numbers; without debug symbols the file
            // prints empty and the line prints 0.
            var st = new System.Diagnostics.StackTrace(skipFrames, true);
            var tab = "    ";

            for (var i = 0; i < st.FrameCount; i++)
            {
                var sf = st.GetFrame(i);
                // Each frame becomes its own log line, e.g. "     at Void Login() in Game.cs:42".
                System_Log(string.Format(tab + " at {0} in {1}:{2}", sf.GetMethod(), sf.GetFileName(), sf.GetFileLineNumber()));
            }
        }
        // </internals>

        // <externals>
        public static LogLevel logLevel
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

        public static void Enter(string method)
        {

            Verbose(__prefixEnter + method);
        }
        public static void Enter(string method, string messages)
        {
            // Joins as "method - messages" and reuses the one-argument form, e.g. Enter("Login",
            // "start") logs the verbose text "[ENTER] Login - start".
            Enter(method + " - " + messages);
        }

        public static void Leave(string method)
        {
            Verbose(__prefixLeave + method);
        }

        public static void Leave(string method, string messages)
        {
            Leave(method + " - " + messages);
        }

        public static void Callback(string method)
        {
            Verbose(__prefixCallback + method);
        }

        public static void Callback(string method, string messages)
        {
            Callback(method + " - " + messages);
        }

        public static void Verbose(string log)
        {
            // Only the VERBOSE level passes this check.
            if (logLevel >= LogLevel.VERBOSE)
            {
                if (NZDebug.Instance.useUnityLog)
                {
                    NZDebug.Instance.Unity_Log(String.Format(__fmtVerbose, DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log));
                }
                else
                {
                    NZDebug.Instance.System_Log(String.Format(__fmtVerbose, DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log));
                }
            }
        }

        public static void Debug(string log)
        {
            if (logLevel >= LogLevel.DEBUG)
            {
                if (NZDebug.Instance.useUnityLog)
                {
                    NZDebug.Instance.Unity_Log(String.Format(__fmtDebug, DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log));
                }
                
                else
                {
                    NZDebug.Instance.System_Log(String.Format(__fmtDebug, DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log));
                }
            }
        }

        public static void Error(string log)
        {
            if (logLevel >= LogLevel.ERROR)
            {
                if (NZDebug.Instance.useUnityLog)
                {
                    NZDebug.Instance.Unity_LogError(String.Format(__fmtError, DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log));
                }
                else
                {
                    // Outside the editor, an error also prints the caller's stack frames through
                    // System_LogError.
                    NZDebug.Instance.System_LogError(String.Format(__fmtError, DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log));
                }
            }
        }

        public static void Warning(string log)
        {
            // No level check here, so warnings are written even when logLevel is NONE.
            if (NZDebug.Instance.useUnityLog)
            {
                NZDebug.Instance.Unity_LogWarning(String.Format(__fmtWarning, DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log));
            }
            else
            {
                NZDebug.Instance.System_LogWarning(String.Format(__fmtWarning, DateTime.Now, System.Threading.Thread.CurrentThread.ManagedThreadId, log));
            }
        }

        public static void Exception(Exception e)
        {
            // Like Warning, this ignores logLevel.
            if (NZDebug.Instance.useUnityLog)
            {
                NZDebug.Instance.Unity_LogException(e);
            }
            else
            {
                NZDebug.Instance.System_LogException(e);
            }
        }

        public static void SaveBufferedLogs(string filePath)
        {
            // A null or empty path returns at once; any other path only produces a warning, and
            // nothing is written to the file.
            if (String.IsNullOrEmpty(filePath))
            {
                return;
            }
            Warning("log buffereing disabled");
        }
        // </externals>
    }
}
