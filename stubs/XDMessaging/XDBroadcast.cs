// A stand-in for the XDMessaging library's XDBroadcast, written for this project: a message goes
// as one UDP datagram to 127.0.0.1, on the port that the channel's name gives.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace TheCodeKing.Net.Messaging
{
    /// <summary>
    /// Sends messages to the process on this machine that listens on a channel.
    /// </summary>
    public sealed class XDBroadcast : IXDBroadcast
    {
        private readonly UdpClient socket = new UdpClient();

        private XDBroadcast()
        {
        }

        /// <summary>
        /// Messages stay on this machine; propagateNetwork is not served by the stand-in.
        /// </summary>
        public static IXDBroadcast CreateBroadcast(XDTransportMode transportMode, bool propagateNetwork)
        {
            return new XDBroadcast();
        }

        /// <summary>
        /// Sends "channel name, newline, message" as UTF-8; a message sent while nobody listens on
        /// the channel is lost.
        /// </summary>
        public void SendToChannel(string channelName, string message)
        {
            var bytes = Encoding.UTF8.GetBytes(channelName + "\n" + message);
            lock (socket)
            {
                socket.Send(bytes, bytes.Length, new IPEndPoint(IPAddress.Loopback, PortOf(channelName)));
            }
        }

        /// <summary>
        /// The channel's port, 20000 to 29999: an FNV-1a hash of the name's UTF-8 bytes, the same
        /// in every process.
        /// </summary>
        internal static int PortOf(string channelName)
        {
            uint hash = 2166136261;
            foreach (var b in Encoding.UTF8.GetBytes(channelName))
            {
                hash = (hash ^ b) * 16777619;
            }
            return 20000 + (int)(hash % 10000);
        }
    }
}
