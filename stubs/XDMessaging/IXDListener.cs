// A stand-in for the XDMessaging library's IXDListener, written for this project.
namespace TheCodeKing.Net.Messaging
{
    /// <summary>
    /// Receives the messages sent to the channels it registers.
    /// </summary>
    public interface IXDListener
    {
        event XDListener.XDMessageHandler MessageReceived;
        void RegisterChannel(string channelName);
    }
}
