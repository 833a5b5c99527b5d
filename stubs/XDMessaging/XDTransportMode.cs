// A stand-in for the XDMessaging library's XDTransportMode, written for this project: every mode
// travels the same way, as UDP datagrams on 127.0.0.1.
namespace TheCodeKing.Net.Messaging
{
    /// <summary>
    /// How messages travel between processes; the stand-in has one transport for every mode.
    /// </summary>
    public enum XDTransportMode
    {
        HighPerformanceUI,
    }
}
