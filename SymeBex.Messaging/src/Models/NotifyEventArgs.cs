/*
 * Carries a notice's text, its type flags and, optionally, the object it came from.
 */
namespace SymeBex.Messaging.Models
{
    using System;

    /// <summary>
    /// Notifiy Event Args
    /// </summary>
    public class NotifyEventArgs : EventArgs
    {
        /// <summary>
        /// Message is set from data.ToString(), so a null data argument throws before Data is
        /// stored.
        /// </summary>
        public NotifyEventArgs(object data, MessageTypes messageType) : this(data.ToString(), messageType)
        {
            Data = data;
        }

        public NotifyEventArgs(string message, MessageTypes messageType)
        {
            Message = message;
            MessageType = messageType;
        }

        public object Data { get; set; }

        public string Message { get; set; }

        public MessageTypes MessageType { get; set; }
    }
}
