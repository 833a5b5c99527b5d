/*
 * Shares serial connections by reference count: one process-wide instance maps each open port to
 * how many callers use it. Connect reuses a port with the same address and raises its count, or
 * opens a new one at the shared baud rate; Disconnect lowers the count and closes and forgets the
 * port only when its last user leaves. Status notifications from ports it opens are relayed
 * through OnUpdateStatus.
 */
namespace SymeBex.Communicators
{
    using SymeBex.Communicators.Interfaces;
    using SymeBex.Messaging.Models;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SoldeNiaSerialMultiConn
    {
        private static readonly Lazy<SoldeNiaSerialMultiConn> instance = new Lazy<SoldeNiaSerialMultiConn>(() => new SoldeNiaSerialMultiConn());
        private Dictionary<ISoldeNiaSerial, int> activePorts = new Dictionary<ISoldeNiaSerial, int>();
        /// <summary>
        /// Connect parses this with Convert.ToInt32, so a non-numeric value set through Baudrate
        /// makes new connections throw FormatException.
        /// </summary>
        private static string baudrate = "9600";

        private SoldeNiaSerialMultiConn()
        {
        }

        public event EventHandler<NotifyEventArgs> OnUpdateStatus;

        public static SoldeNiaSerialMultiConn Instance { get { return instance.Value; } }

        public Dictionary<ISoldeNiaSerial, int> ActivePorts { get { return this.activePorts; } }

        public static string Baudrate { set { baudrate = value; } }

        public bool ReadLine { set { foreach (var port in activePorts.Keys) { port.ReadMode = value ? ReadModes.ReadLine : ReadModes.ReadExisting; } } }

        public IEnumerable<string> ComPorts()
        {
            return SoldeNiaSerial.GetComPorts();
        }

        public ISoldeNiaSerial GetSoldeNiaSerial(string port)
        {
            try
            {
                // First throws when no port has that address; the catch turns that into null,
                // which Connect and Disconnect read as not open.
                return activePorts.Keys.First(serial => serial.Address == port);
            }
            catch
            {
                return null;
            }
        }

        public bool Connect(string port)
        {
            var portToOpen = GetSoldeNiaSerial(port);

            //Port already exists, increment counter
            if (portToOpen != null)
            {
                // Example: two Connect calls for one port leave its count at 2, so the first
                // Disconnect only lowers it to 1.
                this.activePorts[portToOpen]++;
                return true;
            }

            portToOpen = new SoldeNiaSerial();

            // A failed open registers nothing and subscribes to no events, so the new object is
            // dropped.
            if (portToOpen.Connect(port, Convert.ToInt32(baudrate)))
            {
                portToOpen.Notify += portToOpen_OnUpdateStatus;
                this.activePorts.Add(portToOpen, 1);
                return true;
            }
            return false;
        }

        public void Disconnect(string port)
        {
            var portToClose = GetSoldeNiaSerial(port);

            if (portToClose == null)
                return;

            var activeConnections = activePorts[portToClose];

            if (activeConnections == 1)
            {
                portToClose.Disconnect();
                // Unsubscribing before removal stops a closed port from raising status through
                // this relay.
                portToClose.Notify -= portToOpen_OnUpdateStatus;
                activePorts.Remove(portToClose);
            }
            else
            {
                this.activePorts[portToClose]--;
            }
        }

        private void portToOpen_OnUpdateStatus(object sender, NotifyEventArgs e)
        {
            if (this.OnUpdateStatus != null)
            {
                this.OnUpdateStatus(this, e);
            }
        }
    }
}
