using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace SymeBex.Communicators
{
    using Communicators.EventArgsLib;
    using Communicators.Interfaces;
    using Communicators.Modules;
    using SymeBex.Messaging.Models;

    /// <summary>
    /// Wraps one UdpClient on a free local port. Each send is one datagram to Address:Port, and
    /// datagrams that arrive go out through OnNotify as MessageTypes.Receive, as SoldeNiaSerial does.
    /// </summary>
    public class SubCUDP : CommunicatorBase, IUDPCommunicator
    {
        public event EventHandler<IntChangedEventArgs> PortChanged;

        #region private variables
        private UdpClient udpClient;
        private int port = 0;
        /// <summary>
        /// Set while SendSync waits; datagrams that arrive meanwhile are gathered here as its reply
        /// instead of being reported as received data.
        /// </summary>
        private StringBuilder syncReply;
        private readonly object replyLock = new object();
        #endregion

        public SubCUDP()
            : base()
        {
            // Port 0 lets the system pick a free local port; the device answers to it.
            udpClient = new UdpClient(0);
            udpClient.BeginReceive(UdpClient_Received, null);
        }

        public override string Status
        {
            // Example: "UDP to 127.0.0.1:5000".
            get { return "UDP to " + Address + ":" + Port; }
        }

        #region Ethernet properties
        public override string Address
        {
            get
            {
                return base.Address;
            }
            set
            {
                if (base.Address != value)
                {
                    base.Address = value;
                    OnAddressChanged(new StringChangedEventArgs(value));
                }
            }
        }

        public int Port
        {
            get { return port; }
            set
            {
                if (port != value)
                {
                    port = value;
                    if (PortChanged != null)
                        PortChanged(this, new IntChangedEventArgs(port));
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs on a pool thread under sync, like SoldeNiaSerial: the full waitTime elapses, then
        /// everything that arrived meanwhile is the reply, or "" when nothing came.
        /// </summary>
        public override Task<string> SendSync(string data, int waitTime)
        {
            return Task<string>.Factory.StartNew(() => {
                lock (sync)
                {
                    string rsp;
                    lock (replyLock)
                        syncReply = new StringBuilder();
                    Send(data);
                    Thread.Sleep(waitTime);
                    lock (replyLock)
                    {
                        rsp = syncReply.ToString();
                        syncReply = null;
                    }
                    return rsp;
                }
            });
        }

        public override bool Send(string data)
        {
            try
            {
                lock (sync)
                {
                    // Prepend and Append wrap every payload, sent as one datagram.
                    data = Prepend + data + Append;
                    byte[] bytes = Encoding.ASCII.GetBytes(data);
                    udpClient.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Parse(Address), Port));
                }
                return true;
            }
            catch
            {
                // An Address that is not an IP address ends here too. The reported text already
                // includes Prepend and Append.
                OnNotify("There was an error sending: " + data, MessageTypes.Warning);
                return false;
            }
        }//Send(string)

        /// <summary>
        /// Runs on an I/O thread for each datagram, then waits for the next one.
        /// </summary>
        private void UdpClient_Received(IAsyncResult result)
        {
            IPEndPoint from = null;
            try
            {
                string rxd = Encoding.ASCII.GetString(udpClient.EndReceive(result, ref from));
                lock (replyLock)
                {
                    if (syncReply != null)
                    {
                        syncReply.Append(rxd);
                        rxd = null;
                    }
                }
                if (rxd != null)
                    OnNotify(rxd, MessageTypes.Receive);
            }
            catch (SocketException)
            {
                // Windows reports a datagram refused by the other end as a failed receive; the
                // socket still works.
            }
            udpClient.BeginReceive(UdpClient_Received, null);
        }
    }
}
