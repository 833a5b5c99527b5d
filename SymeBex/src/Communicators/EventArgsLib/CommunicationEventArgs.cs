using System;
using SymeBex.Messaging.Models;

namespace SymeBex.Communicators.EventArgsLib
{
    /// <summary>
    /// Base arguments for communication events: the address of the communicator involved, the data
    /// as text, and the message type.
    /// </summary>
    public class CommunicationEventArgs : EventArgs
    {
        public CommunicationEventArgs(string communicatorAddress, string data, MessageTypes dataType)
        {
            CommunicatorAddress = communicatorAddress;
            Data = data;
            MyStatusType = dataType;
        }

        public string CommunicatorAddress { get; private set; }
        public string Data { get; private set; }
        /// <summary>
        /// Holds the message type passed to the constructor, for example Receive or Transmit
        /// for the derived classes.
        /// </summary>
        public MessageTypes MyStatusType { get; private set; }
    }

    public class DataReceivedEventArgs : CommunicationEventArgs
    {
        public DataReceivedEventArgs(string receivedFrom, string data)
            : base(receivedFrom, data, SymeBex.Messaging.Models.MessageTypes.Receive)
        {

        }
    }
}
