/*
 * Base for communicators in which derived types supply the raw Send and a timed SendSync, while
 * queued sends are handed to an AsyncSender built around Send. The constructor hooks the sender's
 * DataSent, IsSendingChanged and SendingProgressChanged events back into this object and registers
 * the instance with MessageRouter.Instance. Sent data returns from the sender into OnNotify as a
 * Transmit notification, which raises DataSent and then Notify. Derived classes call OnNotify with
 * Receive to raise DataReceived. Append and Prepend are kept in the local fields and copied into
 * the sender.
 */
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Communicators.Interfaces;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace SymeBex.Communicators.Modules
{
    public abstract class CommunicatorBase : ObservableObject, ICommunicator
    {
        /// <summary>
        /// Created first in the constructor; IsSending, Append, Prepend, every SendAsync overload
        /// and two Notified overloads forward to it.
        /// </summary>
        protected AsyncSender asyncSender;

        #region Events
        public event EventHandler<SendingEventArgs> IsSendingChanged;

        public event EventHandler<DataSentEventArgs> DataSent;

        public event EventHandler<ProgressChangedEventArgs> SendingProgressChanged;

        public event EventHandler<DataReceivedEventArgs> DataReceived;

        public event EventHandler<StringChangedEventArgs> AddressChanged;

        public event EventHandler<NotifyEventArgs> Notify;
        #endregion
        #region Properties
        public abstract string Status { get; }

        /// <summary>
        /// There is no local copy, so the flag is whatever the sender currently holds, and setting
        /// it writes straight into the sender.
        /// </summary>
        public bool IsSending
        {
            get { return asyncSender.IsSending; }
            protected set { asyncSender.IsSending = value; }
        }
        #region Prepend/Append
        string append = "";
        public string Append
        {
            get
            {
                return append;
            }
            set
            {
                // The field and the sender are updated only when the new value differs from the
                // stored one.
                if (append != value)
                    asyncSender.Append = append = value;
            }
        }

        string prepend = "";
        public string Prepend
        {
            get
            {
                return prepend;
            }
            set
            {
                // Unlike Append, the field and the sender are written on every assignment, even
                // when the value is unchanged.
                asyncSender.Prepend = prepend = value;
            }
        }
        #endregion
        #region Address
        string address = "";
        /// <summary>
        /// Setting the base field raises no AddressChanged; that event is raised only through
        /// OnAddressChanged.
        /// </summary>
        public virtual string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }
        }
        #endregion
        #endregion
        #region Constructors
        public CommunicatorBase()
        {
            // Send is abstract, so the method group handed to the sender resolves to the derived
            // override.
            asyncSender = new AsyncSender(Send);
            asyncSender.DataSent += AsyncCommunicator_DataSent;
            asyncSender.IsSendingChanged += AsyncCommunicator_IsSendingChanged;
            asyncSender.SendingProgressChanged += AsyncCommunicator_SendingProgressChanged;
            // Because this runs in the base constructor, the router holds the instance before any
            // derived constructor body has run.
            MessageRouter.Instance.Add(this);
        }
        #endregion
        #region Send-Receive
        #region Send
        public abstract bool Send(string data);
        #endregion
        #region SendSync
        /// <summary>
        /// Supplies a wait time of 1500, whereas SyncSender's parameterless overload uses 500.
        /// </summary>
        public virtual Task<String> SendSync(String data)
        {
            return SendSync(data, 1500);
        }
        public abstract Task<String> SendSync(String data, int waitTime);
        #endregion
        #region SendAsync
        public void SendAsync(String data)
        {
            asyncSender.SendAsync(data);
        }
        /// <summary>
        /// Wraps the pair in a tuple so it reaches the same sender overload as SendAsync(Tuple).
        /// </summary>
        public void SendAsync(String data, int waitTime)
        {
            asyncSender.SendAsync(new Tuple<String, int>(data, waitTime));
        }
        public void SendAsync(Tuple<String, int> data)
        {
            asyncSender.SendAsync(data);
        }
        public void SendAsync(ICollection<Tuple<String, int>> data)
        {
            asyncSender.SendAsync(data);
        }
        #endregion
        #region OnNotify
        protected virtual void OnNotify(string data, MessageTypes messageType)
        {
            OnNotify(new NotifyEventArgs(data, messageType));
        }

        /// <summary>
        /// Transmit and Receive raise DataSent or DataReceived with the current Address before
        /// Notify runs. For example, a Receive with message "OK" fires DataReceived(Address, "OK")
        /// and then Notify with the same args object.
        /// </summary>
        protected virtual void OnNotify(NotifyEventArgs e)
        {
            switch (e.MessageType)
            {
                case MessageTypes.Transmit:
                    OnDataSent(new DataSentEventArgs(Address, e.Message));
                    break;
                case MessageTypes.Receive:
                    OnDataReceived(new DataReceivedEventArgs(Address, e.Message));
                    break;
            }

            if (Notify != null)
            {
                // Any type other than Transmit or Receive reaches subscribers as a new args object
                // whose message has Environment.NewLine appended.
                if (e.MessageType != MessageTypes.Transmit && e.MessageType != MessageTypes.Receive)
                {
                    Notify(this, new NotifyEventArgs(e.Message + Environment.NewLine, e.MessageType));
                }
                else
                    Notify(this, e);
            }
        }
        #endregion
        #region OnAddressChanged
        protected void OnAddressChanged(StringChangedEventArgs e)
        {
            if (AddressChanged != null)
                AddressChanged(this, e);
        }
        #endregion
        #endregion
        #region EventHandlers
        #region OnDataSent
        protected void OnDataSent(DataSentEventArgs e)
        {
            if (DataSent != null)
                DataSent(this, e);
        }
        #endregion
        #region OnDataReceived
        protected void OnDataReceived(DataReceivedEventArgs e)
        {
            if (DataReceived != null)
                DataReceived(this, e);
        }
        #endregion
        #region Addresser_AddressChanged
        private void Addresser_AddressChanged(object sender, StringChangedEventArgs e)
        {
            if (AddressChanged != null)
                AddressChanged(this, e);
        }
        #endregion
        #region AsyncCommunicator_SendingProgressChanged
        /// <summary>
        /// The sender argument is passed through, so subscribers see the AsyncSender rather than
        /// this communicator as the source; IsSendingChanged below does the same.
        /// </summary>
        private void AsyncCommunicator_SendingProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (SendingProgressChanged != null)
                SendingProgressChanged(sender, e);
        }
        #endregion
        #region AsyncCommunicator_IsSendingChanged
        private void AsyncCommunicator_IsSendingChanged(object sender, SendingEventArgs e)
        {
            if (IsSendingChanged != null)
                IsSendingChanged(sender, e);
        }
        #endregion
        #region AsyncCommunicator_DataSent
        /// <summary>
        /// Routes sent data through OnNotify as Transmit, so DataSent carries this communicator's
        /// Address and Notify follows.
        /// </summary>
        private void AsyncCommunicator_DataSent(object sender, DataSentEventArgs e)
        {
            OnNotify(new NotifyEventArgs(e.Data, MessageTypes.Transmit));
        }
        #endregion
        #endregion
        #region (INotifiable)
        /// <summary>
        /// The string and object overloads hand the value on to the sender unchanged.
        /// </summary>
        public void Notified(string message)
        {
            asyncSender.Notified(message);
        }

        public void Notified(Object data)
        {
            asyncSender.Notified(data);
        }

        public void Notified(NotifyEventArgs e)
        {
        }
        #endregion

        protected static readonly object sync = new object();
    }
}
