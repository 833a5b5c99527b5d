namespace SymeBex.Communicators.Interfaces
{
    /// <summary>
    /// Link between programs on one machine: listens on its own channel (its Address) and sends
    /// to the channels added as addresses.
    /// </summary>
    public interface IIACCommunicator : IAddressableSend, IReceive, IAddressable
    {
    }
}
