/*
 * Abstract base for communicators: derived classes supply the raw Send and the timed SendSync,
 * while asynchronous sends go to an owned AsyncSender that calls back into that Send on a
 * background thread. The constructor wires the sender's events to this class. Sending-state and
 * progress events are forwarded with the sender's own args. Data-sent events go through OnNotify,
 * which re-tags them with this communicator's Address before raising DataSent and Notify. Each
 * instance registers itself with MessageRouter.Instance when constructed, and Append and Prepend
 * are copied into the sender when set here.
 */
using SymeBex.Communicators.Interfaces;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Collections.Generic;
using SymeBex.Communicators.EventArgsLib;

namespace SymeBex.Communicators.Modules
{
    /// <summary>
    /// Classe gérant l'encapsulation des communicateurs
    /// </summary>
    public abstract class CommunicatorBase : ObservableObject, ICommunicator, ICommunicateSync, ICommunicateAsync, ISendAsync, ISend, IReceive, IAddressable, INotifier, INotifiable
    {
        #region Champs

        /// <summary>
        /// Static, so one lock object is shared by every instance of every derived communicator
        /// rather than one per instance.
        /// </summary>
        protected static readonly object sync = new object();
        /// <summary>
        /// Created in the constructor and not reassigned in this class; IsSending, Append, Prepend,
        /// the SendAsync overloads and two of the Notified overloads delegate to it.
        /// </summary>
        protected AsyncSender asyncSender;


        #endregion

        #region Constructeurs
        public CommunicatorBase()
        {
            // Passing the abstract Send means queued batches end up calling the derived class's
            // own transmit method on the sender's background thread.
            asyncSender = new AsyncSender(Send);

            asyncSender.DataSent += new EventHandler<DataSentEventArgs>(AsyncCommunicator_DataSent);
            asyncSender.IsSendingChanged += new EventHandler<SendingEventArgs>(AsyncCommunicator_IsSendingChanged);
            asyncSender.SendingProgressChanged += new EventHandler<ProgressChangedEventArgs>(AsyncCommunicator_SendingProgressChanged);

            // Runs in the base constructor, so the instance is registered before any derived
            // constructor body has run.
            MessageRouter.Instance.Add(this);
        }
        #endregion

        #region Evenements

        public event EventHandler<SendingEventArgs> IsSendingChanged;
        public event EventHandler<DataSentEventArgs> DataSent;
        public event EventHandler<ProgressChangedEventArgs> SendingProgressChanged;
        public event EventHandler<DataReceivedEventArgs> DataReceived;
        public event EventHandler<StringChangedEventArgs> AddressChanged;
        public event EventHandler<NotifyEventArgs> Notify;

        #endregion

        #region Propriétés

        public abstract string Status { get; }

        /// <summary>
        /// Indique si le communicateur effectue une tâche d'envoi asynchrone
        /// </summary>
        public bool IsSending
        {
            get
            {
                // The sending state lives only in the sender; this property keeps no copy of its
                // own.
                return asyncSender.IsSending;
            }
            protected set
            {
                // The sender raises its IsSendingChanged only when its Set call reports a change,
                // and this class then forwards that event.
                asyncSender.IsSending = value;
            }
        }

        private string address = "";
        private string append = "";
        private string prepend = "";

        public string Append
        {
            get
            {
                return append;
            }
            set
            {
                // Unlike Prepend, an unchanged value is ignored here, so the sender is written
                // only when the string differs.
                if (append != value)
                {
                    asyncSender.Append = append = value;
                }
            }
        }

        public string Prepend
        {
            get
            {
                return prepend;
            }
            set
            {
                // Assigned unconditionally; the chained assignment stores the same string in this
                // field and in the sender.
                asyncSender.Prepend = prepend = value;
            }
        }


        #endregion

        #region ComAddresser Members

        /// <summary>
        /// Obtient ou définit l'addresse utilisée par le communicateur.
        /// l'addresse peut être un port série ou encore une adresse IP ou un port TCP
        /// </summary>
        public virtual string Address
        {
            get
            {
                return address;
            }
            set
            {
                // Only stores the value; this setter raises no AddressChanged, that is done by a
                // separate call to OnAddressChanged.
                address = value;
            }
        }

        #endregion

        #region Méthodes

        public abstract bool Send(string data);

        #region Sync
        public abstract Task<string> SendSync(string data, int waitTime);

        public virtual Task<string> SendSync(string data)
        {
            // Passes a fixed wait time of 1500 to the derived overload.
            return SendSync(data, 1500);
        }

        #endregion

        #region Async
        public void SendAsync(string data)
        {
            // The sender pairs this with a wait time of 0, so no pause follows the item.
            asyncSender.SendAsync(data);
        }

        public void SendAsync(string data, int waitTime)
        {
            // The sender applies the wait time as a pause after this item is transmitted.
            asyncSender.SendAsync(new Tuple<string, int>(data, waitTime));
        }

        public void SendAsync(Tuple<string, int> data)
        {
            asyncSender.SendAsync(data);
        }

        public void SendAsync(ICollection<Tuple<string, int>> data)
        {
            // The whole collection becomes one batch, started at once if the sender is idle,
            // otherwise queued behind the running batch.
            asyncSender.SendAsync(data);
        }
        #endregion

        #region Messaging

        protected virtual void OnNotify(string data, MessageTypes messageType)
        {
            OnNotify(new NotifyEventArgs(data, messageType));
        }

        protected virtual void OnNotify(NotifyEventArgs e)
        {
            // Sent and received messages also raise the matching typed event, built with this
            // communicator's Address as the source; other types raise only Notify.
            switch (e.MessageType)
            {
                case MessageTypes.DataSent:
                    OnDataSent(new DataSentEventArgs(Address, e.Message));
                    break;
                case MessageTypes.DataReceived:
                    OnDataReceived(new DataReceivedEventArgs(Address, e.Message));
                    break;
            }

            if (Notify != null)
            {
                // Other message types get Environment.NewLine appended in a fresh args object, so
                // a message "Port open" reaches Notify as "Port open" plus a line break; sent and
                // received data pass through unchanged.
                if (e.MessageType != MessageTypes.DataSent && e.MessageType != MessageTypes.DataReceived)
                {
                    NotifyEventArgs ev = new NotifyEventArgs(e.Message + Environment.NewLine, e.MessageType);
                    Notify(this, ev);
                }
                else
                {
                    Notify(this, e);
                }
            }
        }
        #endregion

        #endregion

        #region Événements

        /// <summary>
        /// Notifie que l'addresse a changer
        /// </summary>
        /// <param name="e">Information sur l'addresse: ancienne et nouvelle</param>
        protected void OnAddressChanged(StringChangedEventArgs e)
        {
            if (AddressChanged != null)
            {
                AddressChanged(this, e);
            }
        }

        protected void OnDataSent(DataSentEventArgs e)
        {
            if (DataSent != null)
            {
                DataSent(this, e);
            }
        }

        protected void OnDataReceived(DataReceivedEventArgs e)
        {
            if (DataReceived != null)
            {
                DataReceived(this, e);
            }
        }

        #endregion

        #region Handlers

        private void Addresser_AddressChanged(object sender, StringChangedEventArgs e)
        {
            if (AddressChanged != null)
                AddressChanged(this, e);
        }

        private void AsyncCommunicator_SendingProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Forwarded with the original sender, so subscribers see the AsyncSender instance, not
            // this communicator, as sender; the same holds for IsSendingChanged below.
            if (SendingProgressChanged != null)
                SendingProgressChanged(sender, e);
        }

        private void AsyncCommunicator_IsSendingChanged(object sender, SendingEventArgs e)
        {
            if (IsSendingChanged != null)
            {
                IsSendingChanged(sender, e);
            }
        }

        private void AsyncCommunicator_DataSent(object sender, DataSentEventArgs e)
        {
            // The sender's args carry its ToString() as source; rebuilding from e.Data through
            // OnNotify replaces that with Address and also raises Notify.
            OnNotify(new NotifyEventArgs(e.Data, MessageTypes.DataSent));
        }

        #endregion

        #region INotifiable Members

        public void Notified(string message)
        {
            asyncSender.Notified(message);
        }

        public void Notified(object data)
        {
            // The sender dispatches by runtime type (string, Tuple<string, int>, or a collection
            // of those); null and any other object do nothing.
            asyncSender.Notified(data);
        }

        public void Notified(NotifyEventArgs e)
        {
        }

        #endregion
    }
}
