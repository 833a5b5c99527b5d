namespace SymeBex.Messaging.Models
{
    using SymeBex.Interfaces;
    using SymeBex.Messaging.Interfaces;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Message IOC. This class keeps track of INotifiables and sends NotifyEventArgs
    /// to those INotifiables that are interested
    /// </summary>
    public class MessageIOC
    {
        private ILogger logger;
        private MessageTypes typesToLog;

        /// <summary>
        /// Lazy creates the single instance on first access to Instance, and that creation is
        /// thread-safe by default.
        /// </summary>
        private static readonly Lazy<MessageIOC> instance = new Lazy<MessageIOC>(() => new MessageIOC());

        /// <summary>
        /// A dictionary of MessageTypes enum to a list of INotifiables subscribed to that MessageType
        /// </summary>
        private IDictionary<MessageTypes, List<INotifiable>> notifiableToMessage = new Dictionary<MessageTypes, List<INotifiable>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageIOC"/> class.
        /// </summary>
        private MessageIOC()
        { }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static MessageIOC Instance => instance.Value;

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>The logger.</value>
        public ILogger Logger
        {
            get { return logger; }
            set { logger = value; }
        }

        /// <summary>
        /// Sets the specified message type.
        /// </summary>
        /// <param name="messageType">Type of the message.</param>
        /// <param name="notifiable">The notifiable.</param>
        public void Set(MessageTypes messageType, INotifiable notifiable)
        {
            // A combined flag value subscribes the notifiable under each single flag it contains,
            // e.g. Information | Warning (10) adds it to both the 2 and 8 lists.
            foreach (MessageTypes type in Enum.GetValues(typeof(MessageTypes)))
            {
                if (messageType.HasFlag(type))
                {
                    if (notifiableToMessage.ContainsKey(type))
                    {
                        // Duplicates are not checked, so subscribing the same notifiable twice
                        // delivers each message to it twice.
                        notifiableToMessage[type].Add(notifiable);
                    }
                    else
                    {
                        notifiableToMessage.Add(type, new List<INotifiable> { notifiable });
                    }
                }
            }
        }

        /// <summary>
        /// Sends notifications to interested INotifiables
        /// </summary>
        /// <param name="e">The <see cref="NotifyEventArgs"/> instance containing the event data.</param>
        public void Notify(NotifyEventArgs e)
        {
            // A message carrying several flags reaches a subscriber once per matching flag, so one
            // registered under both flags of a combined message is called twice.
            foreach (MessageTypes type in Enum.GetValues(typeof(MessageTypes)))
            {
                if (e.MessageType.HasFlag(type))
                {
                    if (notifiableToMessage.ContainsKey(type))
                    {
                        foreach (INotifiable notifiable in notifiableToMessage[type])
                        {
                            // Each subscriber gets two calls: first the data object or the message
                            // text, then the full event args.
                            if (e.Data != null)
                            {
                                notifiable.Notified(e.Data);
                                notifiable.Notified(e);
                            }
                            else
                            {
                                notifiable.Notified(e.Message);
                                notifiable.Notified(e);
                            }
                        }
                    }
                }
            }
            // Every notification is echoed to the console, whether or not anyone is subscribed.
            Console.WriteLine(DateTime.Now + " " + e.Message);
        }
    }
}
