/*
 * Adapts a supplied function to ICommunicateSync. Each SendSync call invokes that function with
 * the data and a wait time and returns its task unchanged. When no wait time is given, 500 is
 * used.
 */
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Communicators.Interfaces;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace SymeBex.Communicators.Modules
{
    public class SyncSender : ICommunicateSync
    {
        private const int DefaultWaitTime = 500;
        /// <summary>
        /// Assigned once in the constructor; if it is null, Invoke throws when SendSync is called.
        /// </summary>
        private Func<string, int, Task<String>> sendFunc;

        public SyncSender(Func<string, int, Task<String>> sendFunc)
        {
            this.sendFunc = sendFunc;
        }

        public Task<String> SendSync(String data)
        {
            return SendSync(data, DefaultWaitTime);
        }

        /// <summary>
        /// No timeout is applied here; waitTime is only passed to the function, which decides how
        /// to use it.
        /// </summary>
        public Task<String> SendSync(String data, int waitTime)
        {
            return sendFunc.Invoke(data, waitTime);
        }


        #region Events
        public event EventHandler<BoolChangedEventArgs> IsSendingChanged;

        public event EventHandler<DataSentEventArgs> DataSent;

        public event EventHandler<ProgressChangedEventArgs> SendingProgressChanged;
        #endregion
        #region Properties
        #region Prepend/Append
        public string Append { get; set; }
        public string Prepend { get; set; }
        #endregion
        #endregion
    }
}
