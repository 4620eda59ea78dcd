/*
 * Scope tracer for a class and method name: constructing it with names records them and calls
 * LogEnter, and disposing it calls LogLeave, so a using block brackets the traced code.
 */
using System;

namespace Valrinor.Internal
{
    class Logger : IDisposable
    {
        private string klassName;
        private string methodName;

        /// <summary>
        /// The parameterless constructor only clears both names and logs no entry.
        /// </summary>
        public Logger()
        {
            methodName = "";
            klassName = "";
        }

        public Logger(string _klassName, string _methodName)
        {
            SetDebugData(_klassName, _methodName);
            LogEnter();
        }

        public void Dispose()
        {
            LogLeave();
        }

        void SetDebugData(string _klassName, string _methodName)
        {
            klassName = _klassName;
            methodName = _methodName;
        }

        void LogEnter()
        {

        }

        void LogLeave()
        {

        }
    }
}
