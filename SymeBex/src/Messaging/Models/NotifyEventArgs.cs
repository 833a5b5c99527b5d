using System;

namespace SymeBex.Messaging.Models
{
    /// <summary>
    /// Notify EventArgs, transports Message and its Type from Notifier to the IOC.
    /// </summary>
    public class NotifyEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyEventArgs"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="messageType">Type of the message.</param>
        public NotifyEventArgs(object data, MessageTypes messageType)
            : this(data.ToString(), messageType)
        {
            // The chained constructor runs first, so Message already holds data.ToString(). A null
            // data throws NullReferenceException there. A non-null Data makes MessageIOC pass the
            // object itself.
            Data = data;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="messageType">Type of the message.</param>
        public NotifyEventArgs(string message, MessageTypes messageType)
        {
            // A string argument binds to this overload, so Data stays null.
            Message = message;
            MessageType = messageType;
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        public MessageTypes MessageType { get; set; }
    }
}
