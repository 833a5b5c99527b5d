using System;
using System.Threading;
using TheCodeKing.Net.Messaging;

namespace SymeBex.Tests.IacEcho
{
    /// <summary>
    /// A companion program for the messaging tests: listens on the channel that is its only
    /// argument (as SoldeNiaApp passes it), sends the first message it receives back to
    /// "channel_reply" and ends; without a message it ends after 30 s.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var done = new ManualResetEvent(false);
            var reply = XDBroadcast.CreateBroadcast(XDTransportMode.HighPerformanceUI, false);
            var listener = XDListener.CreateListener(XDTransportMode.HighPerformanceUI);
            listener.MessageReceived += (s, e) =>
            {
                reply.SendToChannel(args[0] + "_reply", e.DataGram.Message);
                done.Set();
            };
            listener.RegisterChannel(args[0]);
            done.WaitOne(TimeSpan.FromSeconds(30));
        }
    }
}
