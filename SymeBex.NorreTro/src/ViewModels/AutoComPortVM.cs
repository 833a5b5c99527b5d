/*
 * Abstract base view model for choosing and using a serial connection, generic over the item type
 * T that subclasses list and select. It keeps a persisted baud rate plus auto-connect and
 * connected flags. Its Communicator setter moves the data and connection event subscriptions from
 * the old communicator to the new one. Incoming data is re-raised as DataReceived with the view
 * model as sender. SendTextCmd sends typed text through the communicator. TryConnect hands the
 * current communicator to an AutoConnector, and only does so when AutoConnect is true.
 */
using SoldeNia.Core.Desktop;
using SymeBex.Messaging;
using SymeBex.Messaging.Interfaces;
using GalaSoft.MvvmLight.CommandWpf;
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using SymeBex.Models;
using SoldeNia.Core.Desktop.Settings;
using SymeBex.Settings.Interfaces;
using SymeBex.Interfaces;
using SoldeNia.Core.Desktop.Communicators;
using SymeBex.Communicators.Interfaces;

namespace SymeBex.NorreTro.ViewModels
{
    public abstract class AutoComPortVM<T> : SavableObject
    {
        /// <summary>
        /// Shared with subclasses. The constructor sets whether it uses a factory.
        /// </summary>
        protected readonly AutoConnector connector = new AutoConnector();

        protected int baudRate = 9600;
        private bool autoConnect;
        private bool isConnected;
        private ICommunicator communicator = null;
        private RelayCommand<string> sendTextCmd;

        /// <summary>
        /// The settings are passed on with an as-cast, so a service that isn't a Settings.SubCXDoc
        /// reaches the base constructor as null.
        /// </summary>
        public AutoComPortVM(ISettingsService settings, SettingsID id, bool useFactory, IDispatcher dispatcher, bool autoConnect = true)
            : base(settings as Settings.SubCXDoc, id, dispatcher)
        {
            this.autoConnect = autoConnect;
            connector.UseFactory = useFactory;
        }

        public event EventHandler<string> DataReceived;

        public bool AutoConnect
        {
            get => autoConnect;
            set => Set(nameof(AutoConnect), ref autoConnect, value);
        }

        /// <summary>
        /// The only property here marked Savable, so the baud rate is the value meant to persist.
        /// </summary>
        [Settings.Savable]
        public int BaudRate
        {
            get => baudRate;
            set => Set(nameof(BaudRate), ref baudRate, value);
        }

        public IEnumerable<int> BaudRates => SerialLibrary.BaudRates;

        public ICommunicator Communicator
        {
            get => communicator;
            protected set
            {
                // Detaches from the previous communicator first, so a replaced instance no longer
                // raises events into this view model.
                if (communicator != null)
                {
                    communicator.DataReceived -= Communicator_DataReceived;
                    communicator.IsConnectedChanged -= Communicator_IsConnectedChanged;
                }


                communicator = value;

                // Null is allowed and leaves nothing subscribed.
                if (value == null)
                    return;

                communicator.DataReceived += Communicator_DataReceived;
                communicator.IsConnectedChanged += Communicator_IsConnectedChanged;
               
            }
        }

        public bool IsConnected
        {
            get => isConnected;
            protected set => Set(nameof(IsConnected), ref isConnected, value);
        }

        public RelayCommand<string> SendTextCmd
        {
            // Created once on first access and then reused.
            get => sendTextCmd ?? (sendTextCmd = new RelayCommand<string>(async t =>
            {
                // Turns the two typed characters backslash and n into a real newline, so "AT\nOK"
                // entered in a text box is sent as two lines.
                var text = t.Replace("\\n", "\n");
                await Communicator.SendAsync(text);
            }));
        }

        public abstract ObservableCollection<T> DataSource { get; }

        public abstract T Selected { get; set; }

        /// <summary>
        /// Detaches the handlers but keeps the communicator reference.
        /// </summary>
        public virtual void Close()
        {
            if (Communicator != null)
            {
                Communicator.DataReceived -= Communicator_DataReceived;
                Communicator.IsConnectedChanged -= Communicator_IsConnectedChanged;
            }

        }

        protected void TryConnect()
        {
            if (AutoConnect)
            {
                // Uses the current field value, so Communicator should be assigned before this is
                // called.
                connector.Start(communicator);
            }
        }

        private void Communicator_DataReceived(object sender, string e)
        {
            DataReceived?.Invoke(this, e);
        }

        private void Communicator_IsConnectedChanged(object sender, bool e)
        {
            
        }

    }
}
