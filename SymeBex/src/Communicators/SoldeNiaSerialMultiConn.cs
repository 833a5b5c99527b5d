using System.Collections.Generic;
using System.Linq;
using System;
using SymeBex.Communicators.Interfaces;

namespace SymeBex.Communicators
{
    using SymeBex.Messaging.Models;

    /// <summary>
    /// Process-wide singleton that keeps one SoldeNiaSerial per address and counts how many users
    /// share it.
    /// </summary>
    public class SoldeNiaSerialMultiConn
    {
        // Singleton implementation
        private static readonly Lazy<SoldeNiaSerialMultiConn> instance = new Lazy<SoldeNiaSerialMultiConn>(() => new SoldeNiaSerialMultiConn());
        public static SoldeNiaSerialMultiConn Instance
        {
            get { return instance.Value; }
        }

        // Use dictionary for a list of ports, and the number of connections on each port
        private Dictionary<ISoldeNiaSerial, int> activePorts = new Dictionary<ISoldeNiaSerial, int>();
        /// <summary>
        /// Returns the live dictionary, so changes made through it bypass the user counts.
        /// </summary>
        public Dictionary<ISoldeNiaSerial, int> ActivePorts
        {
            get { return activePorts; }
        }

        // Update status event
        public event EventHandler<NotifyEventArgs> OnUpdateStatus;

        // Private constructor for initialisation
        private SoldeNiaSerialMultiConn()
        {
        }


        /// <summary>
        /// Used only when a port is first opened. An already open port keeps its baud rate.
        /// Non-numeric text makes Convert.ToInt32 throw inside Connect.
        /// </summary>
        private static string baudrate = "9600";
        public static string Baudrate
        {
            set { baudrate = value; }
        }
        /// <summary>
        /// Affects only ports that are open now. Ports opened later start in ReadExisting.
        /// </summary>
        public bool ReadLine
        {
            set
            {
                foreach (ISoldeNiaSerial port in this.activePorts.Keys)
                {
                    port.ReadMode = value ? ReadModes.ReadLine : ReadModes.ReadExisting;
                }
            }
        }

        public IEnumerable<string> ComPorts()
        {
            return SoldeNiaSerial.GetComPorts();
        }

        public ISoldeNiaSerial GetSoldeNiaSerial(string port)
        {
            try
            {
                // First throws when no port has this Address, and that case is turned into null.
                return activePorts.Keys.First(serial => serial.Address == port);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Connect to a port.
        /// </summary>
        /// <param name="port"> the port to connect to</param>
        public bool Connect(string port)
        {
            //check if the port is already connected
            ISoldeNiaSerial portToOpen = GetSoldeNiaSerial(port);

            // if the port is already connected, add a connection to the dictionary
            if (portToOpen != null)
            {
                // Another user of an open port only increments the count.
                activePorts[portToOpen] = activePorts[portToOpen] + 1;
                return true;
            }
            else // if not already connected, then create a new connection
            {
                portToOpen = new SoldeNiaSerial();
                if (portToOpen.Connect(port, Convert.ToInt32(baudrate)))
                {
                    // The handler is subscribed, and the port added, only after a successful
                    // connect.
                    portToOpen.Notify += portToOpen_OnUpdateStatus;
                    activePorts.Add(portToOpen, 1);
                    return true;
                }
                else return false;
            }
        }

        private void portToOpen_OnUpdateStatus(object sender, NotifyEventArgs e)
        {
            if (OnUpdateStatus != null)
            {
                OnUpdateStatus.Invoke(sender, e);
            }
        }

        public void Disconnect(string port)
        {
            //get port object from string
            ISoldeNiaSerial portToClose = GetSoldeNiaSerial(port);

            if (portToClose == null)
            {
                return;
            }

            // The last user closes the port and unsubscribes. An unknown port is ignored above.
            if (activePorts[portToClose] == 1)
            {
                //only remaining connection, close it and remove from the list
                portToClose.Disconnect();
                portToClose.Notify -= portToOpen_OnUpdateStatus;
                activePorts.Remove(portToClose);
            }
            else
            {
                //still connections left, just remove a connection
                activePorts[portToClose] = activePorts[portToClose] - 1;
            }
        }
    }
}
