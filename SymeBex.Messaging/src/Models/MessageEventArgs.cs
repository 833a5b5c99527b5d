using System;

namespace SymeBex.Messaging.Models
{
    /// <summary>
    /// MessageEventArgs -- used by MessageService, but not in use currently
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Values are set once here and are read-only outside the class.
        /// </summary>
        public MessageEventArgs(string message, MessageTypes messageType)
        {
            Message = message;
            MessageType = messageType;
        }

        public string Message { get; private set; }

        public MessageTypes MessageType { get; private set; }
    }
}
