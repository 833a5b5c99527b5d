namespace SymeBex.Messaging.Interfaces
{
    /// <summary>
    /// Help Provider Interface
    /// </summary>
    public interface IHelpProvider
    {
        /// <summary>
        /// Gets the help.
        /// </summary>
        string Help { get; }
    }
}
