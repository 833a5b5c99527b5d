/*
 * Serial communicator whose ReadModes and WriteModes choices can be read and set.
 */
namespace SymeBex.Communicators.Interfaces
{
    public interface ISoldeNiaSerial : ISerialCommunicator
    {
        ReadModes ReadMode { get; set; }
        WriteModes WriteMode { get; set; }
    }
}
