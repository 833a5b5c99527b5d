/*
 * Carries whether a send is in progress and whether it is synchronous or asynchronous; AsyncSender
 * always raises it with Async.
 */
using System;
namespace SymeBex.Communicators.EventArgsLib
{
    public class SendingEventArgs : EventArgs
    {
        public SendingEventArgs(SendingTypes sendingType, bool isSending)
        {
            SendingType = sendingType;
            IsSending = isSending;
        }

        public enum SendingTypes
        {
            Sync,
            Async,
        }

        public SendingTypes SendingType { get; set; }
        public bool IsSending { get; set; }
    }
}
