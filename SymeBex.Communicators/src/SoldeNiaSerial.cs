/*
 * Serial-port communicator built on CommunicatorBase. Connect opens a SerialPort and drives
 * IsConnected, which raises ConnectionChanged. Send writes text wrapped in Prepend and Append
 * under the shared sync lock. Incoming bytes arrive on SerialPort_DataReceived, which reads
 * according to ReadMode and reports text through OnNotify as Data. With ReadExisting and
 * WaitForNewLine, chunks are buffered until a line terminator arrives or a 500 ms timer flushes
 * them. SendSync takes the same lock and detaches that handler while it waits for a direct reply,
 * then reattaches it. Static helpers list ports, WMI device captions and common baud rates.
 */
using System;
using System.Collections.Generic;
using SymeBex;
using SymeBex.Communicators.Interfaces;
using SymeBex.Communicators.Modules;
using SymeBex.Communicators.EventArgsLib;
using System.IO.Ports;
using System.Management;
using System.Text.RegularExpressions;
using SymeBex.Helpers;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using System.Timers;
using System.Threading.Tasks;
using System.Threading;
using Timer = System.Timers.Timer;

namespace SymeBex.Communicators
{
    public class SoldeNiaSerial : CommunicatorBase, ISoldeNiaSerial
    {
        #region Fields

        /// <summary>
        /// Name that IsConnected passes to the base Set call.
        /// </summary>
        public const string IsConnectedPropertyName = "IsConnected";
        public const string IsSendingPropertyName = "IsSending";
        public const string AppendPropertyName = "Append";
        

        private SerialPort serialPort;
        /// <summary>
        /// Flushes a partial rxData buffer when no line terminator follows within the interval.
        /// </summary>
        private Timer newLineTimer;
        private ReadModes readMode = ReadModes.ReadExisting;
        private WriteModes writeMode = WriteModes.Write;

        private bool disposed = false;
        private bool isConnected = false;
        private bool waitForNewLine = true;
        /// <summary>
        /// Accumulates ReadExisting chunks until one ends in '\n' or '\r'; it is shared with the
        /// timer handler.
        /// </summary>
        private string rxData = string.Empty;
        /// <summary>
        /// Milliseconds SendSync waits when no time is given.
        /// </summary>
        private int defaultWaitTime = 1000;

        #endregion

        #region Constructors and Deconstructor

        public SoldeNiaSerial()
            : base()
        {
            serialPort = new SerialPort();
            // Subscribed once here; SendSync removes and re-adds this handler around each
            // exchange.
            serialPort.DataReceived += new SerialDataReceivedEventHandler(SerialPort_DataReceived);
            // 500 ms interval. It is enabled by the data handler, not at construction.
            newLineTimer = new Timer(500);
            newLineTimer.Elapsed += new ElapsedEventHandler(NewLineTimeout_Elapsed);
        }

        ~SoldeNiaSerial()
        {
            // Closes a port left open when the object is finalized.
            if (serialPort.IsOpen)
            {
                serialPort.BaseStream.Flush();
                serialPort.Close();
            }

            serialPort = null;
        }

        #endregion

        #region Events
        /// <summary>
        /// Fires when the connection state changes
        /// </summary>
        public event EventHandler<BoolChangedEventArgs> ConnectionChanged;

        #endregion

        #region Public Properties

        public override string Status
        {
            // For example, "COM3 is connected @ 9600 baud" or "COM3 is disconnected".
            get { return ComPort + " is " + ((IsConnected) ? "connected @ " + BaudRate + " baud" : "disconnected"); }
        }

        public string ComPort
        {
            get { return serialPort.PortName; }
            set {
                // SerialPort throws InvalidOperationException when PortName is changed on an open
                // port; Connect closes the port before setting it.
                serialPort.PortName = value;  
            }
        }

        public override string Address 
        {
            get { return ComPort; }
            set { ComPort = value; }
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
                // The event and the IsSending reset run only when Set returns true.
                if (Set(IsConnectedPropertyName, ref isConnected, value))
                {
                    if (ConnectionChanged != null)
                    {
                        try { ConnectionChanged(this, new BoolChangedEventArgs(isConnected)); }
                        catch (SystemException e) { Console.WriteLine(e); } // avoid crashes from exceptions in events
                    }

                    // Losing the connection also clears the base class's sending state.
                    if (!isConnected) IsSending = false;

                }
            }
        }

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

        #endregion

        #region Connectivity, Data transfer Methods

        public bool Connect()
        {
            // The baud rate is routed through the string overload, so it passes the same integer
            // check.
            return Connect(ComPort, BaudRate.ToString());
        }

        public bool Connect(string comPort, int baudRate)
        {
            // An open port is closed first so a new name and baud rate can be applied; if closing
            // fails, the connect attempt is abandoned.
            if (serialPort.IsOpen)
            {
                try
                {
                    serialPort.Close(); 
                }
                catch
                {
                    OnNotify("Could not disconnect from: " + comPort + "\n Is port already in use?",
                        MessageTypes.Error);
                    return false;
                }
            }

            // An empty name is rejected before it can reach SerialPort.
            if (comPort == "")
            {
                IsConnected = false;
                OnNotify("ComPort cannot be empty, please select value.",
                        MessageTypes.Error);
                return false;
            }

            serialPort.PortName = comPort;
            serialPort.BaudRate = baudRate;

            try
            {
                
                // Any failure to open, such as the port being held by another program, is reported
                // as the same "in use" message.
                serialPort.Open();
                IsConnected = true;
                OnNotify("Connected to: " + comPort + " at " + baudRate + " baud",
                        MessageTypes.Success);
                return true;
            }
            catch
            {
                IsConnected = false;
                OnNotify("Could not connect to: " + comPort  + "\n Is port already in use?",
                        MessageTypes.Error);
                return false;
            }
        }

        public bool Connect(string portName, string baudRate)
        {
            // A non-numeric baud string fails without any notification; "9600" becomes 9600.
            if (Numbers.IsInt(baudRate))
            {
                return Connect(portName, Convert.ToInt32(baudRate));
            }

            return false;
        }

        public bool ConnectDesc(string portDescription, string baudRate)
        {
            // For example, "USB Serial Device (COM4)" connects to COM4. A description without a
            // COM name yields "", which the int overload rejects with an error notice.
            return Connect(GetPortFromDescription(portDescription), baudRate);
        }

        public void Disconnect()
        {
            try
            {
                // If Close throws, the exception is swallowed and IsConnected is left unchanged.
                serialPort.Close();
                IsConnected = false;
                OnNotify("Disconnected from: " + serialPort.PortName,
                        MessageTypes.Success);
            }
            catch { }
        }

        public override Task<string> SendSync(string data)
        {
            return SendSync(data, defaultWaitTime);
        }

        public override Task<string> SendSync(string data, int waitTime)
        {
            
            // The exchange runs on a pool thread. The sync lock is re-entrant, so the nested Send,
            // which takes the same lock, does not block here, while other senders wait until the
            // reply is read.
            return Task<string>.Factory.StartNew(() =>
            {
                string read = "";
                lock (sync)
                {
                    if (IsConnected)
                    {
                        serialPort.BaseStream.Flush();
                        // Detaching the handler keeps it from consuming the reply bytes this
                        // method is about to read.
                        serialPort.DataReceived -= SerialPort_DataReceived;
                        Send(data);
                    }
                    else
                    {
                        // Returning here happens before the handler is detached, so nothing needs
                        // restoring.
                        return "Not connected!";
                    }

                    if (ReadMode == ReadModes.ReadExisting)
                    {
                        // ReadExisting mode always sleeps the full wait time, then drains whatever
                        // has arrived, so a 1000 ms wait costs at least one second.
                        Thread.Sleep(waitTime);
                        if (!IsConnected)
                        {
                            // The handler must be restored on every exit path, or later incoming
                            // data would never be reported.
                            serialPort.DataReceived += SerialPort_DataReceived;
                            return "";
                        }
                        else
                        {
                            while (serialPort.IsOpen && serialPort.BytesToRead > 0)
                            {
                                read += serialPort.ReadExisting();
                            }
                        }
                    }
                    else
                    {
                        // The other modes read one line with waitTime as the timeout. A timeout is
                        // swallowed and returns "". The infinite timeout is restored afterwards
                        // because the event handler's ReadLine relies on it.
                        serialPort.ReadTimeout = waitTime;
                        try
                        {
                            read = serialPort.ReadLine();
                        }
                        catch { }
                        serialPort.ReadTimeout = SerialPort.InfiniteTimeout;
                    }

                    serialPort.DataReceived += SerialPort_DataReceived;

                }
                return read;
            });
        }

        public override bool Send(string data)
        {
            if (!serialPort.IsOpen)
            {
                OnNotify("ComPort is closed: " + data, MessageTypes.Error);
                return false;
            }

            try
            {
                lock (sync)
                {
                    // The wrapped text is written back into data, so the error notice below shows
                    // exactly what was attempted.
                    data = Prepend + data + Append;
                    Console.WriteLine("Serial Sending: <" + Strings.StringToHex(data) + ">");
                    Console.WriteLine("Serial Sending: <" + data + ">");

                    if (writeMode == WriteModes.Write)
                    {
                        serialPort.Write(data);
                    }
                    else
                    {
                        // WriteLine appends the port's NewLine value after the wrapped text.
                        serialPort.WriteLine(data);
                    }
                }

                return true;
            }
            catch
            {
                OnNotify("There was an error sending: " + data, MessageTypes.Warning);
                return false;
            }
        }

        #endregion

        #region Events

        private void SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Data arriving while not marked connected is dropped, including bytes that arrive
            // after a failed connect.
            if (!IsConnected) return;
            string data = "";

            // The flush timer runs whenever data arrives. It is stopped only when a terminator
            // completes the buffer, or by its own elapsed handler.
            newLineTimer.Enabled = true;

            switch (ReadMode)
            {
                case ReadModes.ReadLine:

                    try
                    {
                        // ReadLine blocks until NewLine is received, since the timeout is infinite
                        // outside SendSync. Exceptions leave data empty.
                        data = serialPort.ReadLine();
                    }
                    catch { }

                    break;

                case ReadModes.ReadExisting:

                    if (WaitForNewLine)
                    {
                        rxData += serialPort.ReadExisting();

                        // For example, "OK" then "\r\n" in two events: the first leaves data
                        // empty, and the second yields "OK\r\n", clears the buffer and stops the
                        // timer.
                        if (rxData.Length > 0 && (rxData[rxData.Length - 1] == '\n' || rxData[rxData.Length - 1] == '\r'))
                        {
                            data = rxData;
                            rxData = string.Empty;

                            newLineTimer.Enabled = false;
                        }
                    }
                    else
                    {
                        data = serialPort.ReadExisting();
                    }

                    break;
            }

            // Runs on every event, so incomplete chunks in WaitForNewLine mode produce an empty
            // Data notification.
            OnNotify(data, MessageTypes.Data);

        }

        private void NewLineTimeout_Elapsed(object sender, ElapsedEventArgs e)
        {
            // After the interval without a terminator, whatever is buffered is reported as-is,
            // even an empty string, and the buffer is cleared.
            OnNotify(rxData, MessageTypes.Data);
            rxData = "";
            newLineTimer.Stop();
        }

        #endregion


        #region Dispose

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose any managed objects here
                    if (serialPort != null)
                    {
                        serialPort.Dispose();
                    }
                    if (newLineTimer != null)
                    {
                        newLineTimer.Dispose();
                    }
                }

                disposed = true;
            }
        }

        #endregion

        #region Static Methods

        public static string GetDescriptionFromPort(string port)
        {
            Match rgx;
            foreach (var c in GetComPortsDesc())
            {
                // \b keeps "COM3" from matching "(COM31)". The port text is inserted into the
                // pattern unescaped. Returns "" when no caption matches.
                rgx = Regex.Match(c, @"\b" + port + @"\b");
                if (rgx.Success)
                {
                    return c;
                }
            }
            return "";

        }

        public static IEnumerable<string> GetComPortsDesc()
        {
            List<string> portlist = new List<string>();

            try
            {
                // Lists every Plug and Play device with a caption and keeps those whose caption
                // contains "(COM", which marks serial ports. A WMI failure yields an empty list.
                ManagementObjectSearcher srNamesSet = new ManagementObjectSearcher("root\\CIMV2",
                    "SELECT * FROM Win32_PnPEntity WHERE Caption IS NOT NULL");
                ManagementObjectCollection mbNamesCol = srNamesSet.Get();

                foreach (ManagementObject mbName in mbNamesCol)
                {
                    if (mbName["Caption"].ToString().Contains("(COM"))
                    {
                        portlist.Add(mbName["Caption"].ToString());
                    }
                }
            }
            catch (ManagementException) { }

            return portlist;
        }

        public static IEnumerable<string> GetComPorts()
        {
            return SerialPort.GetPortNames();
        }

        public static IEnumerable<string> GetBaudRates(bool standard = true)
        {
            // Rates are returned as strings to suit the string Connect overload; the extended list
            // adds 2400, 4800 and 38400.
            if (standard) return new string[] { "9600", "19200", "57600", "115200" };
            else return new string[] { "2400", "4800", "9600", "19200", "38400", "57600", "115200" };
        }

        public static string GetPortFromDescription(string portDescription)
        {
            // Upper-casing lets "com7" match. The first COM name found is returned, for example
            // "COM12" from "USB Serial (COM12)".
            Match rgx = Regex.Match(portDescription.ToUpper(), @"COM\d+");
            if (rgx.Success)
            {
                return rgx.Value;
            }
            else
            {
                return "";
            }
        }
        #endregion
    }
}
