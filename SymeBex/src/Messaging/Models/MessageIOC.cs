using System;
using System.Collections.Generic;
using System.Linq;
using SymeBex.Interfaces;
using SymeBex.Messaging.Interfaces;

namespace SymeBex.Messaging.Models
{
    /// <summary>
    /// Messages Inverser of Control container
    /// </summary>
    public class MessageIOC
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageIOC"/> class.
        /// </summary>
        private MessageIOC()
        {
        }

        /// <summary>
        /// Lazy creates the single instance once, with thread-safe initialisation by default.
        /// </summary>
        private static readonly Lazy<MessageIOC> instance = new Lazy<MessageIOC>(() => new MessageIOC());
        private readonly object sync = new object();
        /// <summary>
        /// Lists are keyed by single flag values, so a combined registration appears in one list
        /// per flag.
        /// </summary>
        private readonly IDictionary<MessageTypes, List<INotifiable>> notifiableToMessage = new Dictionary<MessageTypes, List<INotifiable>>();
        private ILogger logger;
        private MessageTypes typesToLog;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MessageIOC Instance
        {
            get
            {
                return instance.Value;
            }
        }

        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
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
            // Combined flags are split, e.g. registering for A|B adds the notifiable under both A
            // and B. A zero-valued member, if any, always satisfies HasFlag.
            foreach (MessageTypes type in Enum.GetValues(typeof(MessageTypes)))
            {
                if (messageType.HasFlag(type))
                {
                    if (notifiableToMessage.ContainsKey(type))
                    {
                        // There is no duplicate check, so registering the same notifiable twice
                        // makes it notified twice.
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
        /// Sends the specified notification to the correspondig controls.
        /// </summary>
        /// <param name="e">The <see cref="NotifyEventArgs"/> instance containing the event data.</param>
        public void Notify(NotifyEventArgs e)
        {
            // A notifiable registered under two flags gets the message once per matching flag.
            foreach (MessageTypes type in Enum.GetValues(typeof(MessageTypes)))
            {
                if (e.MessageType.HasFlag(type))
                {
                    if (notifiableToMessage.ContainsKey(type))
                    {
                        // Iterating a copy keeps a notifiable that registers during its callback
                        // from breaking the enumeration.
                        foreach (INotifiable notifiable in notifiableToMessage[type].ToList())
                        {
                            // A non-null Data selects the object overload, otherwise the text is
                            // sent. Either way the full args follow, so each match makes two
                            // calls.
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
        }
    }
}
