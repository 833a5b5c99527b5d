/*
 * Wraps a SerialPort as a communicator that opens a port by name or by device caption, writes text
 * wrapped in Prepend and Append, and reports received text and status through OnNotify. Incoming
 * data normally arrives through the DataReceived handler. In ReadExisting mode with WaitForNewLine
 * set, that handler buffers chunks in rxData until a chunk ends in CR or LF, or until a 500 ms
 * timer flushes the buffer. SendSync takes the shared sync lock, detaches that handler, sends,
 * reads the reply itself and then attaches the handler again. Static helpers list ports through
 * SerialPort and WMI captions and convert between a caption and its COM name.
 */
using System;
using System.Timers;
using System.Threading;
using System.Threading.Tasks;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Management;//System.Management

namespace SymeBex.Communicators
{
    using Communicators.EventArgsLib;
    using Communicators.Interfaces;
    using Communicators.Modules;
    using SymeBex.Helpers;
    using SymeBex.Messaging.Models;

    public class SoldeNiaSerial : CommunicatorBase, ISoldeNiaSerial
    {
        #region IDisposable members
        #region private vars
        private bool disposed = false;
        #endregion
        #endregion

        /// <summary>
        /// Passed to Set so that the property-change notice names IsConnected.
        /// </summary>
        public const string IsConnectedPropertyName = "IsConnected";
        public const string IsSendingPropertyName = "IsSending";
        public const string AppendPropertyName = "Append";

        /// <summary>
        /// Raised from the IsConnected setter, and only when Set reports that the value changed.
        /// </summary>
        public event EventHandler<BoolChangedEventArgs> ConnectionChanged;

        #region private variables
        private SerialPort serialPort;
        /// <summary>
        /// ReadExisting together with waitForNewLine = true is the default, so received text is
        /// buffered line by line.
        /// </summary>
        private ReadModes readMode = ReadModes.ReadExisting;
        private WriteModes writeMode = WriteModes.Write;
        private bool waitForNewLine = true;
        /// <summary>
        /// Holds a partial line between DataReceived calls and timer ticks, which run on different
        /// threads, so every access takes rxSync.
        /// </summary>
        private string rxData = String.Empty;
        /// <summary>
        /// Reply wait in milliseconds used by SendSync(string).
        /// </summary>
        private int defaultWaitTime = 1000;
        private bool isConnected = false;
        /// <summary>
        /// Flushes buffered text that never got a line end; it is started on each received chunk
        /// and stopped once a line end or a flush happens.
        /// </summary>
        private System.Timers.Timer newLineTimer;
        private readonly object rxSync = new object();
        #endregion

        public SoldeNiaSerial()
            : base()
        {
            //Instantiate
            serialPort = new SerialPort();
            serialPort.DataReceived += SerialPort_DataReceived;
            newLineTimer = new System.Timers.Timer(500);
            newLineTimer.Elapsed += NewLineTimeout_Elapsed;
        }

        ~SoldeNiaSerial()
        {
            if (serialPort.IsOpen)
            {
                serialPort.BaseStream.Flush();
                serialPort.Close();
            }
            serialPort = null;
        }

        public override string Status
        {
            // For example: "COM3 is connected @ 9600 baud", or "COM3 is disconnected".
            get { return ComPort + " is " + (IsConnected ? "connected @ " + BaudRate + " baud" : "disconnected"); }
        }

        #region Com properties
        public string ComPort
        {
            get { return serialPort.PortName; }
            set { serialPort.PortName = value; }
        }

        /// <summary>
        /// Maps to ComPort, so a lookup by Address compares port names.
        /// </summary>
        public override string Address
        {
            get
            {
                return ComPort;
            }
            set
            {
                this.ComPort = value;
            }
        }

        public int BaudRate
        {
            get { return serialPort.BaudRate; }
            set { serialPort.BaudRate = value; }
        }

        public bool IsConnected
        {
            get { return isConnected; }
            private set
            {
                // The event and the IsSending reset run only when Set reports a real change. A
                // SystemException thrown by a subscriber is written to the console instead of
                // escaping the setter.
                if(this.Set(IsConnectedPropertyName, ref isConnected, value))
                {
                    if (ConnectionChanged != null)
                    {
                        try
                        {
                            ConnectionChanged.Invoke(this, new BoolChangedEventArgs(isConnected));
                        }
                        catch (SystemException e)
                        {
                            Console.WriteLine(e);
                        }
                    }
                    // Losing the connection also clears IsSending.
                    if (!isConnected) IsSending = false;
                }
            }
        }
        #endregion



        public ReadModes ReadMode
        {
            get { return readMode; }
            set { readMode = value; }
        }

        public WriteModes WriteMode
        {
            get { return writeMode; }
            set { writeMode = value; }
        }

        public bool WaitForNewLine
        {
            get { return waitForNewLine; }
            set { waitForNewLine = value; }
        }

        #region connect/disconnect
        public bool Connect()
        {
            // Sends the current baud rate through the string overload, which checks it with
            // Numbers.IsInt before converting it back.
            return Connect(ComPort, BaudRate.ToString());
        }
        public bool Connect(string comPort, int baudRate)
        {
            // An open port is closed first so that the name and baud rate can be changed. If Close
            // throws, the method stops with a Critical notice and leaves the state as it was.
            if (serialPort.IsOpen)
            {
                try
                {
                    serialPort.Close();
                }
                catch
                {
                    OnNotify("Could not disconnect from: " + comPort + "\n Is port already in use?", MessageTypes.Critical);
                    return false;
                }
            }

            // Only the empty string is rejected here, after any open port has already been closed.
            if (comPort == "")
            {
                IsConnected = false;
                OnNotify("ComPort cannot be empty, please select value.", MessageTypes.Critical);
                return false;
            }

            serialPort.PortName = comPort;
            serialPort.BaudRate = baudRate;

            try
            {
                // If Open throws, for example because the port is busy or the name is unknown,
                // IsConnected is set false and a Critical notice is raised.
                serialPort.Open();
                IsConnected = true;
                OnNotify("Connected to: " + comPort + " at " + baudRate + " baud", MessageTypes.Information | MessageTypes.Connection);
                return true;
            }
            catch
            {
                IsConnected = false;
                OnNotify("Could not connect to: " + comPort + "\n Is port already in use?", MessageTypes.Critical);
                return false;
            }

        }//Connect(string,int)

        public bool Connect(string portName, string baudRate)
        {
            // The && short-circuits, so a baud text such as "abc" returns false without any
            // notice, while "115200" goes on to connect.
            return Numbers.IsInt(baudRate) && Connect(portName, Convert.ToInt32(baudRate));
        }

        public bool ConnectDesc(string portDescription, string baudRate)
        {
            // A caption such as "USB Serial Device (COM4)" gives "COM4". With no COM name the
            // result is "", which Connect rejects with a notice.
            return Connect(GetPortFromDescription(portDescription), baudRate);
        }

        public void Disconnect()
        {
            try
            {
                // If Close throws, the catch swallows it: IsConnected keeps its value and no
                // notice is raised.
                serialPort.Close();
                IsConnected = false;
                // Display message and close
                OnNotify("Disconnected from: " + serialPort.PortName, MessageTypes.Information | MessageTypes.Connection);
            }
            catch
            {
            }
        }
        #endregion

        public override Task<string> SendSync(string data)
        {
            return SendSync(data, defaultWaitTime);
        }
        /// <summary>
        /// The reply is read on a pool task while holding sync, the same lock Send takes. Monitor
        /// locks are re-entrant, so the nested Send call does not block. Detaching DataReceived
        /// keeps the handler from consuming the reply first.
        /// </summary>
        public override Task<string> SendSync(string data, int waitTime)
        {
            string rsp = "";
            return Task<string>.Factory.StartNew(() => {
                lock (sync)
                {
                    if (IsConnected)
                    {
                        serialPort.BaseStream.Flush();
                        //Remove external event thread.
                        serialPort.DataReceived -= SerialPort_DataReceived;

                        //We're going to take the send sync ourselves:
                        Send(data);
                    }
                    else return ("Not connected!");

                    // In ReadExisting mode the full waitTime always elapses before reading. In
                    // ReadLine mode the read waits up to waitTime for a line; a read that times out
                    // or fails gives an empty reply, and the handler is attached again.
                    if (ReadMode == ReadModes.ReadExisting)
                    {
                        System.Threading.Thread.Sleep(waitTime);
                        // A disconnect during the wait attaches the handler again and returns an
                        // empty reply.
                        if (!IsConnected)
                        {
                            serialPort.DataReceived += SerialPort_DataReceived;
                            return "";
                        }
                        // Drains all bytes available at that moment, stopping if the port closes.
                        while (serialPort.IsOpen && serialPort.BytesToRead > 0)
                        {
                            rsp += serialPort.ReadExisting();
                        }
                    }
                    else
                    {
                        try
                        {
                            serialPort.ReadTimeout = waitTime;
                            rsp = serialPort.ReadLine();
                        }
                        catch { }
                        // Restores the infinite timeout so that DataReceived's ReadLine is not
                        // limited by the last waitTime.
                        serialPort.ReadTimeout = SerialPort.InfiniteTimeout;
                    }

                    //Return external event thread.
                    serialPort.DataReceived += SerialPort_DataReceived;
                    return rsp;
                }
            });

        }

        /// <summary>
        /// Returns false with a Critical notice when the port is closed. Otherwise the write is
        /// serialized on sync together with SendSync.
        /// </summary>
        public override bool Send(string data)
        {
            if (!serialPort.IsOpen)
            {
                OnNotify("ComPort is closed: " + data, MessageTypes.Critical);
                return false;
            }

            bool _success = false;
            try
            {
                lock (sync)
                {
                    // For example, with Prepend "#" and Append "\r", "ID?" is sent as "#ID?\r".
                    // WriteLine also adds the port's NewLine.
                    data = Prepend + data + Append;
                    if (writeMode == WriteModes.Write)
                    {
                        serialPort.Write(data);
                    }
                    else
                    {
                        serialPort.WriteLine(data);
                    }
                }
                _success = true;
            }
            catch
            {
                // Reported as a warning, not as data sent. The text already includes Prepend and
                // Append.
                OnNotify("There was an error sending: " + data, MessageTypes.Warning);
                _success = false;
            }
            return _success;

        }//Send(string)

        /// <summary>
        /// Runs on the SerialPort event thread. Events are ignored while IsConnected is false.
        /// </summary>
        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (!IsConnected)
                return;
            string rxd = "";

            newLineTimer.Enabled = true;
            switch (ReadMode)
            {
                case ReadModes.ReadLine:
                    try
                    {
                        // Read errors are swallowed and leave rxd empty.
                        rxd = serialPort.ReadLine();
                    }
                    catch { } break;
                case ReadModes.ReadExisting:
                    if (WaitForNewLine)
                    {
                        lock (rxSync)
                        {
                            rxData += serialPort.ReadExisting();
                            // Only the last character is checked. For example, "OK\r\nVA" stays
                            // buffered until a later chunk ends with \r or \n, or until the timer
                            // fires. An empty buffer (nothing was pending) is left as it is.
                            if (rxData.Length > 0 && (rxData[rxData.Length - 1] == '\n' || rxData[rxData.Length - 1] == '\r'))
                            {
                                rxd = rxData;
                                rxData = string.Empty;
                                newLineTimer.Enabled = false;
                            }
                        }
                    }
                    else
                    {
                        // With line waiting turned off, each chunk is passed on as it arrives.
                        rxd = serialPort.ReadExisting();
                    }
                    break;
            }
            // A Receive notice is raised for every event, with empty text while a partial line is
            // still buffered.
            OnNotify(rxd, MessageTypes.Receive);
        }

        private void NewLineTimeout_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (rxSync)
            {
                // Sends whatever is buffered, which can be empty, then clears the buffer and stops
                // the timer until the next chunk arrives.
                OnNotify(rxData, MessageTypes.Receive);
                rxData = "";
                newLineTimer.Stop();
            }
        }

        #region IDisposable members
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the Dispose() path passes true, which releases the port and the timer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (serialPort != null)
                        serialPort.Dispose();
                    if (newLineTimer != null)
                        newLineTimer.Dispose();
                }
            }
            disposed = true;
        }
        #endregion

        /// <summary>
        /// Returns the first WMI caption that names the port, or "" if none does.
        /// </summary>
        public static string GetDescriptionFromPort(string port)
        {
            foreach (string desc in GetComPortsDesc())
            {
                // The port name is inserted into the pattern without escaping. \b keeps "COM1"
                // from matching "COM10". The returned value is the whole caption that names the
                // port.
                Match match = Regex.Match(desc, @"\b"+ port + @"\b");
                if (match.Success)
                {
                    return desc;
                }
            }
            return "";
        }

        /// <summary>
        /// Collects Plug and Play device captions containing "(COM". A ManagementException ends the
        /// search and returns whatever was gathered, possibly an empty list.
        /// </summary>
        public static IEnumerable<string> GetComPortsDesc()
        {
            List<string> devices = new List<string>();
            try
            {
                var searcher = new ManagementObjectSearcher(@"root\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE Caption IS NOT NULL");
                foreach (ManagementObject obj in searcher.Get())
                {
                    if (obj["Caption"].ToString().Contains("(COM"))
                    {
                        devices.Add(obj["Caption"].ToString());
                    }
                }
            }
            catch (ManagementException)
            {
                /* do nothing */
            }
            return devices;
        }

        public static IEnumerable<string> GetComPorts()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// Settable list that is separate from the arrays returned by GetBaudRates.
        /// </summary>
        private static IEnumerable<string> baudRates = new string[] { "9600", "19200", "57600", "115200" };
        /// <summary>
        /// Returns four common rates by default, or seven rates starting at 2400 when standard is
        /// false.
        /// </summary>
        public static IEnumerable<string> GetBaudRates(bool standard = true)
        {
            if (standard) return new string[] { "9600", "19200", "57600", "115200" };
            return new string[] { "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
        }
        public static IEnumerable<string> BaudRates
        {
            get { return baudRates; }
            set { baudRates = value; }
        }

        public static string GetPortFromDescription(string portDescription)
        {
            // Upper-cases the caption first, so "Device (com12)" yields "COM12". The first COM
            // name found wins.
            Match match = Regex.Match(portDescription.ToUpper(), @"COM\d+");
            if (match.Success)
            {
                return match.Value;
            }
            return "";
        }
    }
}
