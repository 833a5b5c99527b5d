/*
 * Adapts a caller-supplied asynchronous send function to ICommunicateSync: both SendSync overloads
 * forward to that function, and the one-argument form supplies a wait time of 500. No event here
 * is raised, and Append and Prepend are only stored, never handed to the send function.
 */
namespace SymeBex.Communicators.Modules
{
    using System;
    using System.Threading.Tasks;

    using SymeBex.Communicators.EventArgsLib;
    using SymeBex.Communicators.Interfaces;

    /// <summary>
    /// The SyncSender makes synchronous send possible.
    /// </summary>
    public class SyncSender : ICommunicateSync
    {
        private const int DefaultWaitTime = 500;
        private Func<string, int, Task<string>> sendFunc;

        public SyncSender(Func<string, int, Task<string>> sendFunc)
        {
            this.sendFunc = sendFunc;
        }

        public Task<string> SendSync(string data)
        {
            return SendSync(data, DefaultWaitTime);
        }

        public Task<string> SendSync(string data, int waitTime)
        {
            // The data and wait time pass through unchanged; a null function given to the
            // constructor makes this throw NullReferenceException.
            return this.sendFunc.Invoke(data, waitTime);
        }

        public event EventHandler<BoolChangedEventArgs> IsSendingChanged;

        public event EventHandler<DataSentEventArgs> DataSent;

        public event EventHandler<System.ComponentModel.ProgressChangedEventArgs> SendingProgressChanged;

        public string Append
        {
            get;
            set;
        }

        public string Prepend
        {
            get;
            set;
        }
    }
}
