/*
 * Bit flags combined with bitwise OR, so one value can select several notification kinds.
 */
namespace SymeBex.Messaging.Models
{
    /// <summary>
    /// MessageTypes - Notification Filters
    /// </summary>
    [System.Flags]
    public enum MessageTypes
    {
        Default = 0x01, // 00001 = 1
        Information = 0x02, // 00010 = 2
        Critical = 0x04, // 00100 = 4
        Warning = 0x08, // 01000 = 8
        Debug = 0x10, // 10000 = 16
        Transmit = 0x20, // 100000 = 32
        Receive = 0x40, // 1000000 = 64
        /// <summary>
        /// Continues the doubling: 0x80 is 128 and 0x100 is 256.
        /// </summary>
        SoldeNiaCommand = 0x80,
        CameraState = 0x100,
    }
}
