// A stand-in for the XDMessaging library's XDListener, written for this project: a registered
// channel is a UDP socket on 127.0.0.1, on the port that the channel's name gives.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace TheCodeKing.Net.Messaging
{
    /// <summary>
    /// Receives the messages that XDBroadcast sends to its channels. One listener per channel on
    /// a machine: registering a channel that is already bound throws a SocketException.
    /// </summary>
    public sealed class XDListener : IXDListener
    {
        public delegate void XDMessageHandler(object sender, XDMessageEventArgs e);

        /// <summary>
        /// The creating thread's context (the UI thread's in a WPF program), where handlers run.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        private XDListener()
        {
        }

        public event XDMessageHandler MessageReceived;

        public static IXDListener CreateListener(XDTransportMode transportMode)
        {
            return new XDListener();
        }

        /// <summary>
        /// Binds the channel's port and raises MessageReceived for each message sent to the
        /// channel, on the creating thread's context when it had one, else on a background thread.
        /// </summary>
        public void RegisterChannel(string channelName)
        {
            var socket = new UdpClient(new IPEndPoint(IPAddress.Loopback, XDBroadcast.PortOf(channelName)));
            new Thread(() => Receive(socket, channelName)) { IsBackground = true }.Start();
        }

        private void Receive(UdpClient socket, string channelName)
        {
            var from = new IPEndPoint(IPAddress.Loopback, 0);
            while (true)
            {
                var text = Encoding.UTF8.GetString(socket.Receive(ref from));
                // Another channel whose name gives the same port is told apart by the name in front.
                var split = text.IndexOf('\n');
                if (split < 0 || text.Substring(0, split) != channelName)
                    continue;

                var e = new XDMessageEventArgs(new DataGram(text.Substring(split + 1)));
                if (context != null)
                    context.Post(_ => OnMessageReceived(e), null);
                else
                    OnMessageReceived(e);
            }
        }

        private void OnMessageReceived(XDMessageEventArgs e)
        {
            MessageReceived?.Invoke(this, e);
        }
    }
}
