using System;

namespace SymeBex.Messaging.Models
{
    /// <summary>
    /// EventArgs that transports a message and its type
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="messageType">Type of the message.</param>
        public MessageEventArgs(string message, MessageTypes messageType)
        {
            // The values are fixed here. Private setters stop handlers from changing them, unlike
            // NotifyEventArgs, whose properties are settable.
            Message = message;
            MessageType = messageType;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Gets the type of the message.
        /// </summary>
        public MessageTypes MessageType { get; private set; }
    }
}
