using SymeBex.Messaging.Models;

namespace SymeBex.Communicators.EventArgsLib
{
    /// <summary>
    /// Arguments for data sent to a given destination; the message type is Transmit, as for
    /// DataSentEventArgs.
    /// </summary>
    public class DataSentToEventArgs : CommunicationEventArgs
    {
        public DataSentToEventArgs(string sentFrom, string sentTo, string data)
            : base(sentFrom, data, MessageTypes.Transmit)
        {
            SentTo = sentTo;
        }

        public string SentTo { get; private set; }
    }
}
