namespace SymeBex.Communicators.Interfaces
{
    /// <summary>
    /// Marks a communicator that sends without waiting for the reply.
    /// </summary>
    public interface ICommunicateAsync
    {
    }
}
