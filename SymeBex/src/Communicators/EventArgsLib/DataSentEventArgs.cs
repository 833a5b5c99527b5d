using SymeBex.Messaging.Models;

namespace SymeBex.Communicators.EventArgsLib
{
    /// <summary>
    /// Arguments for data that was sent; the message type is always Transmit.
    /// </summary>
    public class DataSentEventArgs : CommunicationEventArgs
    {
        public DataSentEventArgs(string sentFrom, string data)
            : base(sentFrom, data, MessageTypes.Transmit)
        {

        }
    }
}
