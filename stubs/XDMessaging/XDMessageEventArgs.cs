// A stand-in for the XDMessaging library's XDMessageEventArgs and DataGram, written for this
// project.
using System;

namespace TheCodeKing.Net.Messaging
{
    /// <summary>
    /// A message that arrived on a registered channel.
    /// </summary>
    public class XDMessageEventArgs : EventArgs
    {
        public XDMessageEventArgs(DataGram dataGram)
        {
            DataGram = dataGram;
        }

        public DataGram DataGram { get; private set; }
    }

    /// <summary>
    /// The text that a sender passed to SendToChannel.
    /// </summary>
    public class DataGram
    {
        public DataGram(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
