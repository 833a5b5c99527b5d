/*
 * Adds read and write mode settings, taken from the ReadModes and WriteModes values, to the serial
 * communicator contract.
 */
namespace SymeBex.Communicators.Interfaces
{
    using SymeBex.Messaging.Interfaces;

    public partial interface ISoldeNiaSerial : ISerialCommunicator, IConnectable, ICommunicator, ICommunicateSync, ICommunicateAsync, ISendAsync, IReceive, IAddressable, INotifier, INotifiable
    {
        ReadModes ReadMode { get; set; }

        WriteModes WriteMode { get; set; }
    }
}
