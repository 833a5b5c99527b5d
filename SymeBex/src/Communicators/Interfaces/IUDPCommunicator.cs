namespace SymeBex.Communicators.Interfaces
{
    /// <summary>
    /// Network communicator that sends and receives datagrams over UDP. There is no connection to
    /// open, so it is not IConnectable and counts as always connected.
    /// </summary>
    public interface IUDPCommunicator : IEthernetCommuncator
    {
    }
}
