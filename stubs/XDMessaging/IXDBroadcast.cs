// A stand-in for the XDMessaging library's IXDBroadcast, written for this project.
namespace TheCodeKing.Net.Messaging
{
    /// <summary>
    /// Sends messages to the listeners of a channel.
    /// </summary>
    public interface IXDBroadcast
    {
        void SendToChannel(string channelName, string message);
    }
}
