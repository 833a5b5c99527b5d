/*
 * A panel that links an ICommunicator to editable Ethernet address and port fields. Setting
 * Communicator moves the IsConnectedChanged subscription from the old communicator to the new one,
 * copies its connection state, and takes the "Address" and "Port" entries of its address into the
 * fields, which raise change notifications through Set. The connect button parses the address text
 * as an IP address and asks the communicator to connect with the stored port. The disconnect
 * button asks it to disconnect.
 */
using System;
using System.Net;
using System.Windows;
using SymeBex.Communicators.Interfaces;
using SymeBex.Models;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for EthernetControl.xaml
    /// </summary>
    public partial class EthernetControl : UserControlBase
    {
        public static readonly DependencyProperty CommunicatorProperty = DependencyProperty.Register("Communicator", typeof(ICommunicator),
                typeof(EthernetControl), new PropertyMetadata(Communicator_Changed));

        public static readonly DependencyProperty IsConnectedProperty = DependencyProperty.Register("IsConnected", typeof(bool),
                typeof(EthernetControl), new PropertyMetadata(false));

        /// <summary>
        /// Backing fields for the text boxes; they are set by the user or copied from a newly
        /// assigned communicator.
        /// </summary>
        private string address;
        private int port;

        public EthernetControl() => InitializeComponent();

        public string Address
        {
            get => address;
            set => Set(nameof(Address), ref address, value);
        }
        public ICommunicator Communicator
        {
            get => (ICommunicator)GetValue(CommunicatorProperty);
            set => SetValue(CommunicatorProperty, value);
        }
        public bool IsConnected
        {
            get { return (bool)GetValue(IsConnectedProperty); }
            set { SetValue(IsConnectedProperty, value); }
        }
        public int Port
        {
            get => port;
            set => Set(nameof(Port), ref port, value);
        }

        /// <summary>
        /// WPF calls this with the control whose Communicator changed, passing the previous and new
        /// values.
        /// </summary>
        private static void Communicator_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ethernetControl = d as EthernetControl;
            // Unsubscribing from the previous communicator keeps it from calling into this control
            // after replacement.
            if (e.OldValue is not null)
                (e.OldValue as ICommunicator).IsConnectedChanged -= ethernetControl.EthernetControl_IsConnectedChanged;
            if(e.NewValue is not null)
            {
                var newCommunicator = e.NewValue as ICommunicator;

                newCommunicator.IsConnectedChanged += ethernetControl.EthernetControl_IsConnectedChanged;
                ethernetControl.IsConnected = newCommunicator.IsConnected;

                // Only entries that exist and are not null are copied; a port entry such as "1234"
                // becomes 1234 through Convert.ToInt32.
                if (newCommunicator.Address is not null && newCommunicator.Address["Address"] is { } newAddress)
                    ethernetControl.Address = newAddress;
                if (newCommunicator.Address is not null && newCommunicator.Address["Port"] is { } newPort)
                        ethernetControl.Port = Convert.ToInt32(newPort);
            }
        }
       
        private void Connect_Click(object sender, RoutedEventArgs e)
        {
            // A null address does nothing; an unparsable one such as "abc" throws a
            // FormatException inside the try, which is caught, so the click has no effect.
            if (Address is not null)
            {
                try
                {
                    // The private port field is used here, which always holds the same value as
                    // Port.
                    Communicator.ConnectAsync(new EthernetAddress(IPAddress.Parse(Address), port));
                }
                catch (Exception)
                {
                }
            }
        }

        private void Disconnect_Click(object sender, RoutedEventArgs e) => Communicator.DisconnectAsync();

        private void EthernetControl_IsConnectedChanged(object sender, bool e)
        {
        }
    }
}
