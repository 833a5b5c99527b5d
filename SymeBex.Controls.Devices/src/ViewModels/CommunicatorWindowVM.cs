using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using SymeBex.Communicators.EventArgsLib;
using SymeBex.Communicators.Interfaces;
using SymeBex.Controls.Devices.Helpers;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;

namespace SymeBex.Controls.Devices.ViewModels
{
    /// <summary>
    /// For use with misc. devices
    /// </summary>
    public class CommunicatorWindowVM : ObservableObject
    {
        /// <summary>
        /// The <see cref="Status" /> property's name.
        /// </summary>
        public const string StatusPropertyName = "Status";

        /// <summary>
        /// The <see cref="IsStatusChanged" /> property's name.
        /// </summary>
        public const string IsStatusChangedPropertyName = "IsStatusChanged";

        bool isStatusChanged = false;

        /// <summary>
        /// This header is the initial log text. It is lost when the log is cleared at the length
        /// limit.
        /// </summary>
        string status = "Communication Log\n";

        ICommunicator communicator;

        public CommunicatorWindowVM(ICommunicator communicator)
        {
            this.communicator = communicator;
            communicator.Notify += Communicator_Notify;
            SoldeNiaCore.Instance.CommunicatorChanged += Instance_CommunicatorChanged;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the Status property. Changes to that property'svalue raise the PropertyChanged event.
        /// </summary>
        public string Status
        {
            get
            {
                return status;
            }

            set
            {
                status = value;
                //prevent out of memory exception; cleared before the view is told, so the view
                //shows the cleared log
                if (status.Length > 30000)
                {
                    status = "";
                }
                RaisePropertyChanged(StatusPropertyName);

                // Setting the flag to true and then false on the UI thread pulses the change
                // notification, so bindings can react to every update.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    IsStatusChanged = true;
                    IsStatusChanged = false;
                });
            }
        }
        /// <summary>
        /// Sets and gets the IsStatusChanged property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsStatusChanged
        {
            get
            {
                return isStatusChanged;
            }
            set
            {
                Set(IsStatusChangedPropertyName, ref isStatusChanged, value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// When the communicator changes, we need to update the window.
        /// </summary>
        void Instance_CommunicatorChanged(object sender, CommunicatorChangedEventArgs e)
        {
            // remove event handler
            try
            {
                // The exception from a missing communicator is swallowed so the switch can
                // continue.
                communicator.Notify -= Communicator_Notify;
            }
            catch
            {
                // if the device is disconnected (null), then there is nothing to do here.
            }

            communicator = e.Communicator;
            // The new communicator must not be null, because the next lines subscribe to it and
            // read its type.
            communicator.Notify += Communicator_Notify;

            AppendStatus(new CommunicationEventArgs("Communicator", "Communicator changed to " + communicator.GetType().Name, MessageTypes.Transmit));
        }

        void Communicator_Notify(object sender, NotifyEventArgs e)
        {
            var addressable = sender as IAddressable;

            // A sender that is not IAddressable is logged with an empty address.
            AppendStatus(new CommunicationEventArgs(addressable != null ? addressable.Address : "", e.Message, e.MessageType));
        }

        /// <summary>
        /// Adds the notice to the log as one line: the communicator's address, then the message.
        /// </summary>
        void AppendStatus(CommunicationEventArgs e)
        {
            Status += e.CommunicatorAddress + ": " + e.Data + "\n";
        }

        #endregion
    }
}
